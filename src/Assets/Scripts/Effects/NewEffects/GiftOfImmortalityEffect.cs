/*
 * On activation, adds a handler, paired with 8, to the target's Health OnBeforeDamageDealt hook.
 * The handler sets every payload passing through it to zero. Nothing shown removes it, so each
 * activation adds another handler.
 */
using UnityEngine;

public class GiftOfImmortalityEffect : EffectBase
{
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
            return;

        Health targetHealth = target.GetComponent<Health>();
        targetHealth.OnBeforeDamageDealt += (8, payload =>
        {
            payload.Value = 0f;
            return payload;
        });
    }

    public override void LoadAttributes(AttributeController attributeController)
    {

    }
}
