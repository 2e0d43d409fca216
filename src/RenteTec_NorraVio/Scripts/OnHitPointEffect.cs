/*
 * Runs the effects of the OnHitController on the same object. LoadAttributes swaps this
 * component's own list for the controller's list and takes realOwner from the controller's
 * ownerOnHitController, so the effects are credited to that entity.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class OnHitPointEffect : EffectBase
{
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();

    private EntityController realOwner;
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        foreach (var effect in effects)
        {
            // Unity's null check also skips effects that have been destroyed.
            if (effect == null) // is destroyed
                continue;

            // realOwner, once loaded, takes precedence over the owner passed in.
            effect.Activate(target, realOwner ?? owner, activator);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        var ohc = attributeController.GetComponent<OnHitController>();
        if (ohc.ownerOnHitController)
            realOwner = ohc.ownerOnHitController.GetComponent<EntityController>();
        // Shares the controller's list by reference, so effects added to it later through
        // AddEffect show up here too.
        effects = ohc.GetEffects();
        
        foreach (var effect in effects)
        {
            if (effect == null) // is destroyed
                continue;
            
            effect.LoadAttributes(attributeController);
        }
    }
}
