/*
 * Effect that passes activation and attribute loading on to a list of inner effects, but only once
 * the owner reaches a level threshold. LoadAttributes sets the unlock flag, so it must run before
 * Activate. Until then, Activate does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockEffectAtLevelLego : EffectBase
{
    [SerializeField]
    private int unlockLevel = 3;

    [SerializeField]
    private List<EffectBase> effectsToUnlock = new List<EffectBase>();

    private bool active = false;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!active)
            return;

        effectsToUnlock.ForEach(a => a.Activate(target, owner, activator));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // Unlocks when GetLevel() is at least unlockLevel - 1; with unlockLevel 3, a level of 2 or
        // more passes. The flag is never cleared afterwards.
        if (unlockLevel - 1 > attributeController.GetLevel())
            return;

        active = true;

        effectsToUnlock.ForEach(a => a.LoadAttributes(attributeController));
    }
}
