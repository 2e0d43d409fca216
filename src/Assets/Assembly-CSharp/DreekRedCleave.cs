/*
 * Delayed cone attack. Activate fixes the direction from owner to target, sets the fill
 * indicator's duration and starts DelayedActivation. That coroutine slows its own unit while
 * charging, fires the TargetAllInConeEffect along the stored direction and then lifts the slow.
 * The delay is activationDelay plus the attribute named by delayStatScale.
 */
using UnityEngine;

using System.Collections;

public class DreekRedCleave : EffectBase {
    [SerializeField]
    private float activationDelay = 2f;

    [SerializeField]
    private string delayStatScale = "CleaveDelay";

    [SerializeField]
    private float slowExtraDuration = -1f;

    [SerializeField]
    private TargetAllInConeEffect targetAllInCone;

    [SerializeField]
    private DreekRedCleaveFill dreekRedCleaveFill;

    private AttributeController attributeController;
    /// <summary>
    /// Holds only the latest cleave's coroutine, which OnDisable stops.
    /// </summary>
    private Coroutine delayedActivationCoroutine;

    private void Awake()
    {
        attributeController = this.gameObject.GetComponentPlugged<AttributeController>();
    }

    private void OnDisable()
    {
        if(delayedActivationCoroutine != null) { StopCoroutine(delayedActivationCoroutine); }
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (target == null || owner == null)
        {
            return;
        }

        // Taken at activation, so a target moving during the charge does not steer the cleave.
        var direction = (target.transform.position - owner.transform.position).normalized;

        // Example: activationDelay 2 and a CleaveDelay of 0.5 give 2.5 s, both for the fill and
        // for the wait below. The fill fixes its end time from Duration when its Start runs.
        dreekRedCleaveFill.Duration = activationDelay + attributeController.GetAttribute(delayStatScale).Value;
        delayedActivationCoroutine = StartCoroutine(DelayedActivation((Vector2)direction));
    }

    private IEnumerator DelayedActivation(Vector2 direction)
    {
        // Slow down the enemy while charging
        attributeController.AddAttributeValue("mSlow", new AttributeValue(0, 80));

        yield return new WaitForSeconds(activationDelay + attributeController.GetAttribute(delayStatScale).Value);

        targetAllInCone.TargetCone(direction);

        // With the default -1, the slow is removed right after the cone fires.
        if (slowExtraDuration > 0f)
        {
            yield return new WaitForSeconds(slowExtraDuration);
        }

        // Removes the same value that was added, so the unit's speed returns to its earlier state.
        attributeController.RemoveAttributeValue("mSlow", new AttributeValue(0, 80));
    }

    /// <summary>
    /// Forwarded so the cone's child effects read the same attribute controller.
    /// </summary>
    public override void LoadAttributes(AttributeController attributeController)
    {
        targetAllInCone.LoadAttributes(attributeController);
    }
}
