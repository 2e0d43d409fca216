/*
 * Rolls a chance and fires either the success list or the fail list. LoadAttributes loads both
 * lists, because either one may run.
 */
using System.Collections.Generic;
using UnityEngine;

public class FilterChanceEffect : EffectBase
{
    [SerializeField]
    private float chance = 1f;
    [SerializeField]
    private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField]
    private List<EffectBase> effectsFail = new List<EffectBase>();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // Random.value lies in [0, 1], so the effect succeeds when the roll is at most chance.
        // With chance 1 it always succeeds, and with 0.3 it succeeds about 30 percent of the time.
        if (Random.value > chance)
        {
            foreach (var item in effectsFail)
            {
                item.Activate(target, owner, activator);
            }
            return;
        }
        else
        {
            foreach (var item in effects)
            {
                item.Activate(target, owner, activator);
            }
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach (var item in effects)
        {
            item.LoadAttributes(attributeController);
        }
        foreach (var item in effectsFail)
        {
            item.LoadAttributes(attributeController);
        }
    }
}
