/*
 * Targets the nearest unit within range that has the configured buff, or, with reverse set, the
 * nearest one that lacks it.
 */
using System.Linq;
using UnityEngine;

public class TargetBuffedSkill : TargetClosestLegoSkill
{
    [SerializeField] private string buffId = "change me";
    [SerializeField] private bool reverse;

    public override EntityController GetTarget()
    {
        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, range, out var unitsInRadius, entity.Team))
            return null;

        var entityBuff = unitsInRadius
            .Select(hitTarget => hitTarget.GetComponent<BuffController>())
            .Where(value => value != null)
            .Where(x => x.TryGetBuff(buffId, out var result) != reverse)
            .OrderBy(x => Vector2.Distance(transform.position, x.transform.position))
            .FirstOrDefault();

        return entityBuff ? entityBuff.GetComponent<EntityController>() : null;
    }
}
