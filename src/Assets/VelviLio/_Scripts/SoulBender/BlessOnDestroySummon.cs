/*
 * Remembers every entity this effect is applied to and removes them when this object is destroyed.
 * Entities that have Health die through it, and the others have their object destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlessOnDestroySummon : EffectBase
{
    private List<EntityController> entities = new List<EntityController>();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if(!target) { return; }

        entities.Add(target);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {

    }

    private void OnDestroy()
    {
        // During a scene unload the entities are being destroyed by the unload itself, so they are
        // left alone.
        if (!gameObject.scene.isLoaded) { return; }

        foreach (var entity in entities)
        {
            if(entity)
            {
                if (entity.TryGetComponent<Health>(out var health))
                {
                    health.Die();
                }
                else
                {
                    Destroy(entity.gameObject);
                }
            }
        }
    }
}
