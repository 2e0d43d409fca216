/*
 * Forwards activation to one of two effect lists. The choice depends on whether the serialized
 * activeOnGod equals the static deleteMeGod, which starts at 2 and is not changed in this class.
 * Attribute loading always goes to both lists, so either branch is ready whichever one runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WickedCustomScripts;

public class DreekDevotionFilterEffect : EffectBase
{
    [SerializeField] 
    [Tooltip("0 - Red; 1 - Blue; 2 - Neutral")]
    [Range(0, 2)] 
    private int activeOnGod;

    [SerializeField] 
    private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] 
    private List<EffectBase> effectsFalse = new List<EffectBase>();

    private static int deleteMeGod = 2;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (activeOnGod == deleteMeGod)
            effects.ForEach(effect => effect.Activate(target, owner, activator));
        else
            effectsFalse.ForEach(effect => effect.Activate(target, owner, activator));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        effects.ForEach(effect => effect.LoadAttributes(attributeController));
        effectsFalse.ForEach(effect => effect.LoadAttributes(attributeController));
    }
}
