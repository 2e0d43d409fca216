/*
 * Each activation runs one effect picked from the list through its Random extension, while
 * LoadAttributes loads every effect so whichever is picked is ready.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomEffect : EffectBase
{
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        effects.Random().Activate(target, owner, activator);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        effects.ForEach(x => x.LoadAttributes(attributeController));
    }
}
