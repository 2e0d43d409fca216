/*
 * Skill that applies its effect list to the nearest unit within range. TrySkill asks GetTarget for
 * the closest unit that TargetSelectionHelper finds around this transform. It then loads the
 * owner's attributes into each effect and activates it on that target, and finally raises
 * OnSkillActivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetClosestLegoSkill : BaseSkill
{
    [SerializeField] protected float range = 1.5f;
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();

    protected AttributeController attributeController;
    protected EntityController entity;

    public float GetRange() { return range; }

    /// <summary>
    /// Caches the entity and attribute controller that TrySkill and GetTarget rely on, so both must
    /// run after Awake.
    /// </summary>
    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, range);
    }

    public override bool TrySkill(out float cooldown)
    {
        // Cooldown is always reported as zero.
        cooldown = 0f;

        EntityController target = GetTarget();
        // With no unit in range the skill fails and no effect runs.
        if(!target) return false;

        foreach (EffectBase effect in effects)
        {
            effect.LoadAttributes(attributeController);
            effect.Activate(target, entity, gameObject);
        }

        OnSkillActivated?.Invoke();
        return true;
    }

    /// <summary>
    /// Virtual, so a subclass can choose the target differently while TrySkill stays the same; this
    /// version passes the caster's team and range to the helper.
    /// </summary>
    public virtual EntityController GetTarget()
    {
        TargetSelectionHelper.GetClosestUnitInRadius(transform.position, range, out EntityController target, entity.Team, false);
        return target;
    }
}
