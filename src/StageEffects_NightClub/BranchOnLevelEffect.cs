/*
 * Routes each activation to one of two effect lists. The list is chosen by the entity's level when
 * attributes are loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class BranchOnLevelEffect : EffectBase
{
    [SerializeField] int branchLevel = 3;

    [SerializeField] List<EffectBase> effectsActive = new List<EffectBase>();
    [SerializeField] List<EffectBase> effectsInactive = new List<EffectBase>();

    bool active = false;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (active)
            effectsActive.ForEach(a => a.Activate(target, owner, activator));
        else
            effectsInactive.ForEach(a => a.Activate(target, owner, activator));
    }
    
    public override void LoadAttributes(AttributeController attributeController)
    {
        // Example with branchLevel 3: a GetLevel of 2 or more selects effectsActive, and 0 or 1
        // selects effectsInactive. Before any load, active is false.
        active = attributeController.GetLevel() >= branchLevel - 1;

        // Both lists load attributes whichever is chosen, so either is ready if a later load
        // changes the branch.
        effectsActive.ForEach(a => a.LoadAttributes(attributeController));
        effectsInactive.ForEach(a => a.LoadAttributes(attributeController));
    }
}
