/*
 * Runs each nested effect on every unit found in a circle. The circle is centered on the activator
 * object or, with createOnTarget, on the target. GetTargets collects the units and puts the direct
 * target first when it belongs to the chosen side, and Activate then applies all effects target by
 * target in that order. The team filter is a field filled by LoadAttributes and refreshed whenever
 * an owner is passed.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// activates area of effect around target or activator.
/// </summary>
public class AoEEffect : EffectBase
{
    [SerializeField] private float radius = 2;
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] private TargetType targetType;
    [SerializeField] private bool createOnTarget;
    [SerializeField] private bool ignoreTarget;
    [SerializeField] private bool isGlobal;

    /// <summary>
    /// Set to -1 when targetType is All; otherwise it holds the owner's team.
    /// </summary>
    private int team;

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target && !activator) { return; }

        var targets = GetTargets(target, owner, activator);

        foreach (var extraTarget in targets)
        {
            foreach (var effect in effects)
            {
                effect.Activate(extraTarget, owner, activator);
            }
        }
    }

    public List<EntityController> GetTargets(EntityController target, EntityController owner, GameObject activator = null)
    {
        var targetActivator = activator;
        if (createOnTarget) { targetActivator = target?.gameObject; }
        // Returning a list holding one null, rather than an empty list, makes Activate still run
        // each effect once with a null target.
        if (!targetActivator) { return new List<EntityController> { null }; }

        if (owner)
        {
            team = targetType == TargetType.All ? -1 : owner.Team;
        }

        var isAlly = targetType == TargetType.Ally;

        var hasUnits = TargetSelectionHelper.GetAllUnitsInRadius(targetActivator.transform.position, radius, out var targets, team, isAlly, isGlobal);

        if (!hasUnits) { return new List<EntityController> { null }; }

        if (target)
        {
            // Removed first so the target is never listed twice, then reinserted at index 0 only
            // when it matches.
            targets.Remove(target);

            if (!ignoreTarget)
            {
                // !(A ^ B) equals A == B. An Ally effect adds the target only when it is on team;
                // any other non-All type adds it only when it is not. Example: owner team 1, type
                // Enemy and target team 2 give !(false ^ false), so the target is added.
                var addTarget = targetType == TargetType.All || !(target.Team == team ^ targetType == TargetType.Ally);

                if (addTarget) { targets.Insert(0, target); }
            }
        }

        return targets;
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        var entityController = attributeController.GetComponent<EntityController>();
        team = targetType == TargetType.All ? -1 : entityController.Team;

        foreach (var subEffect in effects)
        {
            subEffect.LoadAttributes(attributeController);
        }
    }
}
