/*
 * Skill that always succeeds with zero cooldown. It loads the owner's attributes into each listed
 * effect and activates it with the caster as both target and owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetSelfLegoSkill : BaseSkill
{
    [SerializeField] private List<EffectBase> effects;
    private AttributeController attributeController;
    private EntityController entity;
    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0f;

        foreach (EffectBase effect in effects)
        {
            effect.LoadAttributes(attributeController);
            effect.Activate(entity, entity, gameObject);
        }

        OnSkillActivated?.Invoke();
        return true;
    }
}
