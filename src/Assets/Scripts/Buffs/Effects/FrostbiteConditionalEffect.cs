/*
 * Runs one of two effect lists on a target, depending on whether its "Frostbite" buff is currently
 * frozen. Attribute loading is passed to both lists so either branch is ready when chosen.
 */
using System.Collections.Generic;
using UnityEngine;

public class FrostbiteConditionalEffect : EffectBase
{
    [SerializeField] private List<EffectBase> effectsConditionTrue = new List<EffectBase>();
    [SerializeField] private List<EffectBase> effectsConditionFalse = new List<EffectBase>();
        
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
            return;
        
        var buffController = target.GetComponent<BuffController>();
        if (!buffController)
            return;

        // A target that only holds stacks, or has no frostbite buff, counts as not frozen.
        var frost = buffController.TryGetBuff("Frostbite", out var frostbite) && ((FrostbiteBuff) frostbite).Active;
        var listToUse = frost ? effectsConditionTrue : effectsConditionFalse;
        foreach(EffectBase e in listToUse)
            e.Activate(target, owner, activator);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach(EffectBase e in effectsConditionTrue)
            e.LoadAttributes(attributeController);
        foreach(EffectBase e in effectsConditionFalse)
            e.LoadAttributes(attributeController);
    }
}
