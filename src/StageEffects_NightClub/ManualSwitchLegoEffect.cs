/*
 * Switchable effect: Activate forwards to activeEffects or inactiveEffects depending on isActive.
 * isActive starts from the serialized value and changes only through SetState.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManualSwitchLegoEffect : EffectBase, IManualSwitch
{
    [SerializeField] bool isActive = true;
    [SerializeField] List<EffectBase> activeEffects = new List<EffectBase>();
    [SerializeField] List<EffectBase> inactiveEffects = new List<EffectBase>();
    

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (isActive)
            activeEffects.ForEach(effect => effect.Activate(target, owner, activator));
        else
            inactiveEffects.ForEach(effect => effect.Activate(target, owner, activator));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // Both lists get attributes, so flipping the switch later needs no reload.
        activeEffects.ForEach(effect => effect.LoadAttributes(attributeController));
        inactiveEffects.ForEach(effect => effect.LoadAttributes(attributeController));
    }

    /// <summary>
    /// The default argument is false, so a bare SetState() turns the switch off.
    /// </summary>
    public void SetState(bool active = false)
    {
        isActive = active;
    }
}
