/*
 * Adjusts a CooldownLegoSkill when activated. A negative setCooldown (the default -1) resets its
 * cooldown, while zero or more puts it into cooldown with that value.
 */
using UnityEngine;

public class ResetCooldownEffect : EffectBase {

    [SerializeField] float setCooldown = -1;
    [SerializeField] CooldownLegoSkill cooldownSkill;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!cooldownSkill) return;

        if (setCooldown < 0)
            cooldownSkill.ForceResetCooldown();
        else
            cooldownSkill.EnterCooldown(setCooldown);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        
    }

}
