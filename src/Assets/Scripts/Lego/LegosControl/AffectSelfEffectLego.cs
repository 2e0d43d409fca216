/*
 * An effect that applies each child effect to its own owner, passing the owner as both target and
 * owner and ignoring the given target. It does nothing without an owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class AffectSelfEffectLego : EffectBase
{
    [SerializeField]
    private List<EffectBase> effects = new List<EffectBase>();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null) {
        if(!owner) { return; }

        foreach(var effect in effects) {
            effect.Activate(owner, owner, activator);
        }
    }

    public override void LoadAttributes(AttributeController attributeController) {
        foreach(var effect in effects) {
            effect.LoadAttributes(attributeController);
        }
    }
}
