/*
 * Skill that picks random units in range, limited by target type and excluding ignored tags, and
 * applies every effect to each pick using the caster's attributes. It picks targetCount plus
 * ExtraTargets times and fails with no cooldown when no unit is found.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetXRandomSkill : BaseSkill
{
    [SerializeField] private TargetType targetType;
    [SerializeField] private float range = 30;
    [SerializeField] private int targetCount = 3;
    [SerializeField] private bool canRepickTargets = true;
    [SerializeField] private List<string> ignoreTags = new();
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();

    private AttributeController attributeController;
    private EntityController entity;

    public int ExtraTargets
    {
        get; set;
    }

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
        cooldown = 0;

        // For TargetType.All the team passed is -1; otherwise the caster's team is passed along
        // with whether allies are wanted.
        int team = targetType == TargetType.All ? -1 : entity.Team;
        bool isAlly = targetType == TargetType.Ally;

        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, range, out var targets, team, isAlly)) { return false; }
        targets = targets.Where(entity =>
        {
            foreach (var t in ignoreTags)
            {
                if (entity.IsOfTag(t)) { return false; }
            }
            return true;
        }).ToList();

        // Tag filtering can empty the list even when the radius query succeeded.
        if (targets.IsEmpty()) { return false; }

        var pool = new List<EntityController>(targets);

        // Picked units leave the pool. With canRepickTargets the pool refills once it is empty, so
        // two units and three picks hit one unit twice; without it, picking stops after two.
        for (int i = 0; i < targetCount + ExtraTargets; i++)
        {
            if (canRepickTargets && pool.IsEmpty())
            {
                pool = new List<EntityController>(targets);
            }
            if (pool.IsEmpty()) { break; }
            EntityController entity = pool.Random();
            pool.Remove(entity);

            foreach (var effect in effects)
            {
                // Attributes are reloaded before every activation.
                effect.LoadAttributes(attributeController);
                effect.Activate(entity, this.entity, gameObject);
            }
        }

        OnSkillActivated?.Invoke();
        return true;
    }
}
