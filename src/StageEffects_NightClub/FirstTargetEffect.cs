/*
 * Sends the first firstTargets non-null targets to firstEffects and every later one to
 * otherEffects. Null targets neither run effects nor use up the count.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirstTargetEffect : EffectBase
{
    [SerializeField] int firstTargets = 1;

    [SerializeField] List<EffectBase> firstEffects;
    [SerializeField] List<EffectBase> otherEffects;
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        if (firstTargets > 0)
        {
            // The count only goes down here. With firstTargets 1, the second and every later
            // target go to otherEffects for the rest of this component's life.
            firstTargets--;

            foreach (var effect in firstEffects)
                effect.Activate(target, owner, activator);
        }

        else
        {
            foreach (var effect in otherEffects)
                effect.Activate(target, owner, activator);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {

        // Both lists load attributes up front, since either may run later.
        foreach (var effect in firstEffects)
            effect.LoadAttributes(attributeController);
        
        foreach (var effect in otherEffects)
            effect.LoadAttributes(attributeController);

    }
}
