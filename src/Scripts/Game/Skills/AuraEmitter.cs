/*
 * Repeatedly applies a list of effects to every unit found within a radius of this object, on a
 * fixed tick, for as long as the aura runs. One coroutine does the work, tracked in auraRef, and
 * only StartAura and StopAura create or clear it. Each tick rereads radius and the targeting
 * flags, so SetRadius takes effect on the next tick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Used for aura effects.</summary>
public class AuraEmitter : MonoBehaviour
{
    #region Properties

    #region Backing Fields

    [SerializeField]
    private float radius = 1f;
    [SerializeField]
    private List<EffectBase> auraEffects;
    [SerializeField]
    private float refreshRate = .2f; //200ms per tick for efficiency since the lag isn't really noticeable

    [SerializeField]
    private bool startsOn = true;
    [SerializeField]
    private bool targetsAllies;
    [SerializeField]
    private bool targetsEnemies = true;
    [SerializeField]
    private bool ignoreSelf;

    #endregion

    #endregion

    #region Private

    private AttributeController attributeController;
    private Coroutine auraRef;

    private EntityController entity;

    #endregion

    #region Unity

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }


    private void Start()
    {
        if (startsOn) StartAura();
    }
    private void OnEnable()
    {
        if (startsOn) StartAura();
    }


    private void OnDisable()
    {
        StopAura();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    #endregion

    #region Methods

    public void StartAura()
    {
        // Start and OnEnable can both call this on the first frame; the null check keeps that to a
        // single coroutine.
        if (auraRef == null) auraRef = StartCoroutine(Refresh());
    }

    public void StopAura()
    {
        if (auraRef != null)
        {
            StopCoroutine(auraRef);
            // Clearing the reference is what lets a later OnEnable or StartAura start a new loop.
            auraRef = null;
        }
    }

    IEnumerator Refresh()
    {
        while (true)
        {
            // The wait comes first, so the first application happens one refreshRate after
            // starting, which is 0.2 s by default.
            yield return new WaitForSeconds(refreshRate);
            // targetsEnemies is read only here: with both flags set, the team argument is -1
            // instead of this entity's team.
            if (TargetSelectionHelper.GetAllUnitsInRadius(transform.position, radius, out var result, targetsAllies && targetsEnemies ? -1 : entity.Team, targetsAllies, false))
            {
                if (ignoreSelf) result.Remove(entity);
                foreach (var unit in result)
                {
                    foreach (var effect in auraEffects)
                    {
                        // Attributes are reloaded into each effect before every application, so
                        // attribute changes show on the next tick.
                        if (attributeController) effect.LoadAttributes(attributeController);
                        effect.Activate(unit, entity, gameObject);
                    }
                }
            }
        }
    }

    public void SetRadius(float newRadius)
    {
        radius = newRadius;
    }

    #endregion
}
