/*
 * Chooses between two effect lists by checking whether an attribute's flat or mult value has
 * reached valueToUnlock, judged when LoadAttributes runs. Activation before any load uses
 * effectsElse.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatusUnlockEffect : EffectBase
{
    [SerializeField] private float valueToUnlock = 10;
    [SerializeField] private string statusId;
    [SerializeField] private bool isMult;
    [SerializeField] private List<EffectBase> effectsToUnlock = new List<EffectBase>();
    [SerializeField] private List<EffectBase> effectsElse = new List<EffectBase>();
    private bool active;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!active)
        {
            effectsElse.ForEach(a => a.Activate(target, owner, activator));
            return;
        }

        effectsToUnlock.ForEach(a => a.Activate(target, owner, activator));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // effectsElse is always loaded, but effectsToUnlock is loaded only once the threshold is
        // met.
        effectsElse.ForEach(a => a.LoadAttributes(attributeController));

        var att = attributeController.GetAttribute(statusId);

        var num = isMult ? att.Mult : att.Flat;
        active = false;
        // Example: with valueToUnlock 10, a value of 9.9 keeps effectsElse and a value of 10
        // switches to effectsToUnlock.
        if (num < valueToUnlock) return;
        
        active = true;
        effectsToUnlock.ForEach(a => a.LoadAttributes(attributeController));
    }
}
