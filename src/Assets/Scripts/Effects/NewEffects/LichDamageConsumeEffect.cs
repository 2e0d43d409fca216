/*
 * Empties the LichOrb buff on this object and passes the damage it held to the linked
 * DamageManualEffect through SetDamage; the linked effect only uses that value after its next
 * LoadAttributes.
 */
using UnityEngine;

public class LichDamageConsumeEffect : EffectBase
{
    [SerializeField] DamageManualEffect damageEffect;

    BuffController buffController;

    void Awake()
    {
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // With no linked effect or no orb buff, the orb is not consumed.
        if (!damageEffect)
            return;

        if (!buffController.TryGetBuff("LichOrb", out var buff))
            return;

        // ConsumeOrb also resets the orb, so the charge is spent even before any damage is dealt.
        var damageStacked = (buff as LichOrbBuff).ConsumeOrb();
        damageEffect.SetDamage(damageStacked);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
