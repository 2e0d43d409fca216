/*
 * Passes each Activate and each LoadAttributes call to every listed effect in list order, with the
 * arguments unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Will activate all the effects included in the list
/// </summary>
public class MultipleEffectsLego: EffectBase
{
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        foreach (var effectBase in effects)
        {
            effectBase.Activate(target, owner, activator);
        }
    }
    
    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach (var effectBase in effects)
        {
            effectBase.LoadAttributes(attributeController);
        }
    }
}
