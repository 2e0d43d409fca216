/*
 * Drops a delayed explosion at a random point around the caster. TrySkill picks a direction inside
 * the next of four quarter-circle sectors and clamps a point along it to the screen. It plays the
 * fx effects and a beam visual there at once, then starts a coroutine. After explosionDelay, that
 * coroutine applies every effect to each unit found in explosionRadius. TrySkill always reports
 * zero cooldown and success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SunBombardmentSkill : BaseSkill
{
    [SerializeField]
    private float bombardmentRadius = 3;
    [SerializeField]
    private float explosionRadius = 1;

    [SerializeField]
    private float explosionDelay = 0.75f;

    [SerializeField]
    private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField]
    private List<EffectBase> effectsFx = new List<EffectBase>();
    [SerializeField]
    private FadeAndDie beamVFX;

    private EntityController entity;
    private SunClockManager sunCLock;
    private AttributeController attributeController;

    /// <summary>
    /// Index of the sector for the next cast. It cycles 0 to 3, so consecutive casts rotate
    /// counterclockwise around the caster.
    /// </summary>
    private int currentQuadrant = 0;

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, bombardmentRadius);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        sunCLock = SunClockManager.Instance;
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;

        // Attributes are loaded at cast time, so the explosion uses the caster's stats from the
        // cast rather than from detonation.
        foreach (var effect in effects) effect.LoadAttributes(attributeController);

        // Example: with currentQuadrant 2 and Random.value 0.5, the angle is 180 + 45 = 225
        // degrees, in the lower-left sector. The index then advances to 3, and after that wraps to
        // 0.
        float angle = 90 * currentQuadrant + 90 * UnityEngine.Random.value;
        currentQuadrant++;
        currentQuadrant %= 4;

        float offsetX = Mathf.Cos(angle * Mathf.Deg2Rad);
        float offsetY = Mathf.Sin(angle * Mathf.Deg2Rad);

        Ray2D ray = new Ray2D(transform.position, new Vector3(offsetX, offsetY));
        // The distance along the ray is random between 0.2 and bombardmentRadius. CombatSpawner
        // then clamps the point to its screen bounds.
        Vector2 pos = CombatSpawner.ClampToScreenStatic(ray.GetPoint(UnityEngine.Random.Range(0.2f, bombardmentRadius)));

        effectsFx.ForEach(x => x.Activate(null, entity, entity.gameObject));

        StartCoroutine(DelayedExplosion(pos));

        Instantiate(beamVFX, pos, Quaternion.identity).gameObject.SetActive(true);

        return true;
    }

    private IEnumerator DelayedExplosion(Vector2 position)
    {
        yield return new WaitForSeconds(explosionDelay);

        // The unit query uses the caster's team. When it reports no result, the coroutine ends
        // without applying any effect.
        if (!TargetSelectionHelper.GetAllUnitsInRadius(position, explosionRadius, out var targets, entity.Team)) yield break;

        foreach (var target in targets)
        {
            foreach (var effect in effects) effect.Activate(target, entity, entity.gameObject);
        }
    }
}
