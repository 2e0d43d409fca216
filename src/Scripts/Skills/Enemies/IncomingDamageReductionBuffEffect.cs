/*
 * Gives a target a buff that scales its incoming positive damage by DamageFactor. Example: a
 * factor of 0.7 turns a 100 hit into 70, while the default of 1 leaves damage unchanged. The buff
 * hooks Health at Priority when activated and unhooks it on Deactivate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IncomingDamageReductionBuffEffect : EffectBase
{
    [SerializeField] private string buffId = "DamageReduction";
    [SerializeField] private float damageFactor = 1;
    [SerializeField] private Sprite buffSprite;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        target.gameObject.GetComponentPlugged<BuffController>().ReceiveBuff(new IncomingDamageReductionBuff() { Id = buffId, Sprite = buffSprite, DamageFactor = damageFactor }, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {

    }
}

public class IncomingDamageReductionBuff : BuffBase
{
    public float DamageFactor = 1;
    public int Priority = 1;
    private Health health;

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        health = buffController.GetComponent<Health>();
        // Deactivate removes the hook using the same Priority, so Priority must not change while
        // the buff is active.
        health.OnBeforeDamageDealt += (Priority, OnBeforeDamageDealt);

        if (Sprite) buffController.RequestBuffIcon(Id).SetUp(Sprite, true);

        return true;
    }

    /// <summary>
    /// Left empty, so receiving the same buff again does not change the active instance.
    /// </summary>
    public override void Stack(BuffBase newInstance)
    {

    }

    public override void Deactivate()
    {
        health.OnBeforeDamageDealt -= (Priority, OnBeforeDamageDealt);
    }

    private DamagePayload OnBeforeDamageDealt(DamagePayload payload)
    {
        // Zero and negative values pass through unscaled.
        if (payload.Value <= 0) return payload;

        payload.Value *= DamageFactor;

        return payload;
    }
}
