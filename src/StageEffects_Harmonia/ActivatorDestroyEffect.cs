/*
 * Destroys the GameObject passed as activator, when one is given. Target and owner are ignored,
 * and LoadAttributes has nothing to load.
 */
using UnityEngine;

public class ActivatorDestroyEffect : EffectBase {

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if(activator) Object.Destroy(activator);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        
    }

}
