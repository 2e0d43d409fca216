/*
 * Skill that gathers units within radius, or globally when isGlobal is set, and runs every effect
 * on each of them with the caster as owner. mode picks who is gathered: 1 enemies, 2 allies, 3
 * everyone, which passes team -1. Cooldown is always reported as zero, and the skill fails when
 * the helper reports no result.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetAllLegoSkill : BaseSkill
{
    [SerializeField] private bool isGlobal;
    [SerializeField] private float radius = 30;
    [SerializeField] private List<EffectBase> effects = new();
    private AttributeController attributeController;
    private EntityController entity;
    
    [Tooltip("1: Target enemies | 2: Target allies | 3: Target all")]
    [Range(1, 3)]
    [SerializeField]
    private int mode = 1;

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;
        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, radius,
            out List<EntityController> allies,
            mode == 3 ? -1 : entity.Team,
            mode == 2, isGlobal))
        {
            return false;
        }
        foreach (EntityController target in allies)
        {
            foreach (EffectBase effect in effects)
            {
                // Attributes are reloaded for each target and effect pair so every activation sees
                // current values.
                effect.LoadAttributes(attributeController);
                effect.Activate(target, entity, gameObject);
            }
        }
        OnSkillActivated?.Invoke();
        return true;
    }
}
