/*
 * Sets a manual switch to the serialized state when activated, ignoring target, owner and
 * activator. It uses manualSwitch when assigned and falls back to manualSwitchEffect otherwise.
 */
using UnityEngine;

public class ManualSwitchRemoteLegoEffect : EffectBase
{
    [SerializeField]
    private ManualSwitchLegoSkill manualSwitch;
    [SerializeField]
    private ManualSwitchLegoEffect manualSwitchEffect;
    [SerializeField]
    private bool state = true;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        IManualSwitch manualSwitchRef;
        // Both fields are handled through IManualSwitch, so whichever one is chosen gets the same
        // SetState call. manualSwitch wins when both are assigned.
        if (manualSwitch == null)
            manualSwitchRef = manualSwitchEffect;
        else
            manualSwitchRef = manualSwitch;

        manualSwitchRef.SetState(state);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
