/*
 * Applies a LoverBuff built from these settings to the target, with owner passed as its source.
 * Targets without a BuffController are skipped. Boss-tagged targets get activationSkillBoss as the
 * skill fired when they pair.
 */
using UnityEngine;

public class LoverBuffEffect : EffectBase
{
    [SerializeField] private string buffId = "Lover";
    [SerializeField] private float duration = 5f;
    [SerializeField] private float kissRange = 1.5f;

    [SerializeField] private Sprite startSprite;
    [SerializeField] private Sprite activeSprite;
    [SerializeField] private BaseSkill activationSkill;
    [SerializeField] private BaseSkill activationSkillBoss;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
            return;
        if (!target.TryGetComponent<BuffController>(out var targetBuffs))
            return;

        targetBuffs.ReceiveBuff(new LoverBuff
        {
            Id = buffId,
            Sprite = startSprite,
            ReplacementSprite = activeSprite,
            KissRange = kissRange,
            Duration = duration,
            ActivationSkill = target.IsOfTag("boss") ? activationSkillBoss : activationSkill
        }, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
