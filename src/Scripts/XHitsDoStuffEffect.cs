/*
 * Counts activations that have a target. Every HitsToTrigger-th one runs the effects list; the
 * others run effectsFail. OnHitsChanged reports the count before the effects run.
 */
using System.Collections.Generic;
using UnityEngine;

public class XHitsDoStuffEffect : EffectBase
{
    public int HitsToTrigger = 3;
    [SerializeField]
    private List<EffectBase> effects;
    [SerializeField]
    private List<EffectBase> effectsFail;
    public System.Action<int> OnHitsChanged;

    private int hitsCurrent;
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if(!target)
        {
            return;
        }
        // With HitsToTrigger 3, hits 1 and 2 run effectsFail and report 1 and 2, while hit 3
        // resets to 0, reports 0 and runs effects. A value below 1 is never matched, so only
        // effectsFail runs.
        hitsCurrent++;
        if (hitsCurrent != HitsToTrigger)
        {
            OnHitsChanged?.Invoke(hitsCurrent);
            foreach (EffectBase effect in effectsFail)
            {
                effect.Activate(target, owner, activator);
            }
            return;
        }
        hitsCurrent = 0;
        OnHitsChanged?.Invoke(hitsCurrent);
        foreach (EffectBase effect in effects)
        {
            effect.Activate(target, owner, activator);
        }
    }
    /// <summary>
    /// Forwards the attributes to both effect lists.
    /// </summary>
    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach (EffectBase effect in effects)
        {
            effect.LoadAttributes(attributeController);
        }
        foreach (EffectBase effect in effectsFail)
        {
            effect.LoadAttributes(attributeController);
        }
    }
}
