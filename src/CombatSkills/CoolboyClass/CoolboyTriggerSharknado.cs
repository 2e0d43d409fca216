/*
 * Reports the first shark-tagged target that reaches this effect to the achievement manager; after
 * that one report, this instance ignores every further activation.
 */
using UnityEngine;

public class CoolboyTriggerSharknado : EffectBase
{
    private bool alreadyTriggered = false;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || alreadyTriggered)
            return;

        if (!target.IsOfTag("shark"))
            return;

        alreadyTriggered = true;
        AchievementManager.Instance?.TriggerUnitInCoolboyTornado(target);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        return;
    }
}
