/*
 * Builds a new ImpDoTBuff carrying the owner and the damage computed in LoadAttributes, and hands
 * it to the target's BuffController, where ImpDoTBuff.Stack handles merging with a burn already
 * present.
 */
using UnityEngine;

public class ImpDoTEffect : EffectBase
{
    [SerializeField] private float baseDamage = 2f;
    [SerializeField] private string scaleType = "ap";
    [SerializeField] private float scale = 20f;
    [SerializeField] private string buffId = ImpDoTBuff.StaticId;

    [SerializeField] private Sprite buffSprite = default;

    /// <summary>
    /// Not serialized, so every burn applied through this effect lasts 6 s.
    /// </summary>
    private float duration = 6f;

    private float totalDamage;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
            return;

        BuffController targetBuffController =  target.GetComponent<BuffController>();
        // DamageAccumulated is left at its -1 sentinel, so both Activate and Stack fall back to
        // DamageBase for the burst.
        ImpDoTBuff impDoTBuff = new ImpDoTBuff
        {
            owner = owner,
            DamageBase = totalDamage,
            Duration = duration,
            Id = buffId,
            Sprite = buffSprite
        };
        targetBuffController.ReceiveBuff(impDoTBuff, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // For example, with ap 50 and scale 20 this adds 10; with baseDamage 2 and dmg 3 the total
        // is 15.
        var scaleAtt = attributeController.GetAttribute(scaleType) * this.scale / 100f;
        this.totalDamage = this.baseDamage + scaleAtt + attributeController.GetAttribute("dmg");
    }
}
