/*
 * Spawns summonAmmount copies of a prefab in a fan around the owner, centred on the direction
 * toward the target, or straight up when the owner targets itself. Each summon joins the owner's
 * team and receives the summon effects. The whole batch is then passed to OnSummonCreation.
 */
using System.Collections.Generic;
using UnityEngine;

public class DirectionalSummonEffect : EffectBase
{
    [SerializeField] private int summonAmmount = 2;
    [SerializeField] private float summonArc = 120f;
    [SerializeField] private float summonDistance = 1.5f;
    [SerializeField] private EntityController summonRef;
    [SerializeField] private bool safePositionSummon = true;
    [SerializeField] private List<EffectBase> summonEffects = new List<EffectBase>();
    public System.Action<List<EntityController>> OnSummonCreation = null;
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (target == null || owner == null)
        {
            return;
        }
        float arcOffset = summonArc / summonAmmount;
        var rotationStep = Quaternion.AngleAxis(arcOffset, Vector3.forward);

        var ownerPosition = owner.transform.position;

        Vector3 direction = target == owner ? Vector3.up : target.transform.position - ownerPosition;

        // Rotating back by half the arc minus one step centres the fan. Example: 2 summons over
        // 120 degrees step 60 degrees from -30, giving -30 and +30; 3 summons step 40 degrees,
        // giving -40, 0 and 40.
        direction = Quaternion.AngleAxis(-((summonArc - arcOffset) / 2), Vector3.forward) * direction;
        List<EntityController> summons = new List<EntityController>();
        for (int i = 0; i < summonAmmount; i++)
        {
            var ray = new Ray2D(ownerPosition, direction);
            // Ray2D normalizes the direction, so every summon sits summonDistance from the owner.
            Vector2 point = ray.GetPoint(summonDistance);
            if (safePositionSummon)
            {
                point = CombatSpawner.Instance.ClampToScreen(point);
            }
            direction = rotationStep * direction;
            var summon = Instantiate(summonRef, point, Quaternion.identity);
            summon.gameObject.SetActive(true);
            summon.LinkTeam(owner);
            foreach (EffectBase effect in summonEffects)
            {
                effect.Activate(summon, owner, activator);
            }
            summons.Add(summon);
        }
        OnSummonCreation?.Invoke(summons);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach (EffectBase effect in summonEffects)
        {
            effect.LoadAttributes(attributeController);
        }
    }
}
