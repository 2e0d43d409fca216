/*
 * Kills a target whose Health.GetPercentage() is at or below a threshold, 0.1 for "boss"-tagged
 * targets and 0.25 otherwise by default, then runs each chained effect on it; LoadAttributes
 * passes the attribute controller down the same chain.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExecuteEffect : EffectBase
{

    [SerializeField, Range(0, 1)]
    private float percentage = 0.25f;
    [SerializeField, Range(0, 1)]
    private float percentageBoss = 0.1f;
    [SerializeField]
    private List<EffectBase> effects = new List<EffectBase>();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
            return;

        if (!target.TryGetComponent<Health>(out var health))
            return;

        // For example, a non-boss returning 0.25 dies and one returning 0.26 survives; targets
        // without Health were already skipped.
        if (health.GetPercentage() > (target.Tags.Contains("boss") ? percentageBoss : percentage))
            return;

        health.Die();

        foreach (var effect in effects)
        {
            effect.Activate(target, owner, activator);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach (var effect in effects)
        {
            effect.LoadAttributes(attributeController);
        }
    }
}
