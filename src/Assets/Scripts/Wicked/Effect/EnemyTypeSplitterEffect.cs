/*
 * Sends an activation to one of several effect lists based on the target's tags. Tags are checked
 * in a fixed priority: boss, then hero, then nana or pet, otherwise the fallback list. Only one of
 * these lists runs per activation, and the self list then always runs with the owner as its
 * target. LoadAttributes forwards to every list, so nested effects get their attributes no matter
 * which branch fires later.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyTypeSplitterEffect : EffectBase
{
    [SerializeField] private List<EffectBase> effectsBoss = new();
    [SerializeField] private List<EffectBase> effectsHero = new();
    [SerializeField] private List<EffectBase> effectsNana = new();
    [SerializeField] private List<EffectBase> effectsElse = new();
    [SerializeField] private List<EffectBase> effectsSelf = new();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }

        // Because of this order, a target tagged both boss and hero gets only the boss effects.
        if (target.IsOfTag("boss"))
        {
            effectsBoss.ForEach(x => x.Activate(target, owner, activator));
        }
        else if (target.IsOfTag("hero"))
        {
            effectsHero.ForEach(x => x.Activate(target, owner, activator));
        }
        else if (target.IsOfTag("nana") || target.IsOfTag("pet"))
        {
            effectsNana.ForEach(x => x.Activate(target, owner, activator));
        }
        else
        {
            effectsElse.ForEach(x => x.Activate(target, owner, activator));
        }

        // The owner is passed as both target and owner and is not checked for null here.
        effectsSelf.ForEach(x => x.Activate(owner, owner, activator));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        effectsBoss.ForEach(x => x.LoadAttributes(attributeController));
        effectsHero.ForEach(x => x.LoadAttributes(attributeController));
        effectsNana.ForEach(x => x.LoadAttributes(attributeController));
        effectsElse.ForEach(x => x.LoadAttributes(attributeController));
        effectsSelf.ForEach(x => x.LoadAttributes(attributeController));
    }
}
