/*
 * Applies a configured list of effects to one unit near the caster. It asks the selection helper
 * for units within the radius for the caster's team, drops any with the banned tag, and picks the
 * one with the highest health fraction that is still at or above the threshold. Attributes are
 * loaded into every effect before any effect is activated, so each effect uses the caster's
 * current stats.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LichTargetAllyHealthSkill : BaseSkill
{
    [SerializeField] private string bannedTag = "king";
    [SerializeField] private float radius = 8f;
    /// <summary>
    /// Minimum health fraction a candidate needs, on the 0..1 scale that GetPercentage returns; 0.3
    /// keeps units at 30% health or more.
    /// </summary>
    [SerializeField] private float hpThreshold = 0.3f;
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();

    private EntityController entityController;
    private AttributeController attributeController;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    public override bool TrySkill(out float cooldown)
    {
        // The reported cooldown is 0 on both success and failure, so only the return value tells
        // the caller what happened.
        cooldown = 0;

        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, radius, out var entityInArea, entityController.Team, true)) return false;

        // Example: with candidates at 0.9, 0.5 and 0.2 health, the threshold drops 0.2 and the 0.9
        // unit is chosen. Units without a Health component are dropped before the comparison.
        var selected =
            entityInArea
            .Where(x => !x.IsOfTag(bannedTag))
            .Select(x => x.GetComponent<Health>())
            .Where(x => x != null && x.GetPercentage() >= hpThreshold)
            .OrderByDescending(x => x.GetPercentage())
            .FirstOrDefault();

        // Health is a Unity object, so this test is false when FirstOrDefault found no candidate.
        if (!selected) return false;

        var selectedEntity = selected.GetComponent<EntityController>();

        effects.ForEach(x => x.LoadAttributes(attributeController));
        effects.ForEach(x => x.Activate(selectedEntity, entityController, gameObject));

        return true;
    }
}
