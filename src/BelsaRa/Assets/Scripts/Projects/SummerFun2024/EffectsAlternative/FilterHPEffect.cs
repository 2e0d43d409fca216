/*
 * Splits activation between two lists by comparing the target's health with a threshold. The
 * comparison uses either the percentage or the current value. When the comparison result equals
 * reverse, the inactive list fires; otherwise the main list fires. Targets without Health fire
 * neither list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FilterHPEffect : EffectBase
{
    [SerializeField]
    private float hp = 1f;
    [SerializeField]
    private bool isPercentage = true;
    [SerializeField]
    private bool reverse = false;
    [SerializeField]
    private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField]
    private List<EffectBase> effectsInactive = new List<EffectBase>();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }

        if(!target.TryGetComponent<Health>(out Health health))
        {
            return;
        }

        bool result = false;
        if (isPercentage)
        {
            // The test is strictly greater than, so health exactly at the threshold counts as
            // false.
            result = health.GetPercentage() > hp;
        }
        else
        {
            result = health.GetCurrent() > hp;
        }

        // With reverse false, health above hp runs effects and health at or below it runs
        // effectsInactive; reverse true swaps them.
        if (reverse == result)
        {
            effectsInactive.ForEach(x => x.Activate(target, owner, activator));
        }
        else
        {
            effects.ForEach(x => x.Activate(target, owner, activator));
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        effects.ForEach(x => x.LoadAttributes(attributeController));
        effectsInactive.ForEach(x => x.LoadAttributes(attributeController));
    }
}
