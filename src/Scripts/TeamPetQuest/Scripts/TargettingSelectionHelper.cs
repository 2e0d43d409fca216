/*
 * Physics queries that collect the EntityController of every 2D collider overlapping a circle,
 * then filter the results by entity type and team. Each query hands out the list and returns true
 * when it holds at least one entry. GetClosestUnitInRadius reuses the unit query and keeps the one
 * nearest the origin.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TargetSelectionHelper
{
    public static bool GetAllUnitsInRadius(Vector3 origin, float radius, out List<EntityController> foundTargets,
        int teamId = -1, bool matchTeam = false, bool isGlobal = false)
    {

        var found = Physics2D.OverlapCircleAll(origin, radius);

        // Colliders without an EntityController become null and fail the type check. Hidden units
        // pass only with isGlobal. Team rule: a teamId below zero keeps every team; otherwise
        // matchTeam true keeps only that team, and false keeps every other team. For example,
        // teamId 1 with matchTeam false keeps units of teams 0 and 2.
        foundTargets = found.Select(hitTarget => hitTarget.GetComponent<EntityController>())
            .Where(target => target?.Type == EntityType.Unit || (isGlobal && target?.Type == EntityType.HiddenUnit))
            .Where(target => teamId < 0 || (target.Team == teamId) == matchTeam)
            .ToList();

        return foundTargets.Count > 0;
    }

    public static bool GetClosestUnitInRadius(Vector3 origin, float radius, out EntityController foundTarget,
        int teamId, bool matchTeam = false)
    {
        foundTarget = null;
        // isGlobal is left false, so hidden units are never candidates here.
        var allTargets = TargetSelectionHelper.GetAllUnitsInRadius(origin, radius, out List<EntityController> foundAll,
            teamId, matchTeam);

        if (!allTargets)
            return false;

        // Strict less-than keeps the first of several equally distant units.
        var minDistance = float.MaxValue;
        foreach (var target in foundAll)
        {
            var distance = Vector3.Distance(origin, target.transform.position);
            if (distance < minDistance)
            {
                foundTarget = target;
                minDistance = distance;
            }
        }

        return foundTarget != null;
    }

    public static bool GetAllSkillsInRadius(Vector3 origin, float radius, out List<EntityController> foundTargets,
        int teamId = -1, bool matchTeam = false)
    {
        var found = Physics2D.OverlapCircleAll(origin, radius);

        // Only skill-type entities pass; a null component fails the ?. comparison.
        foundTargets = found.Select(hitTarget => hitTarget.GetComponent<EntityController>())
            .Where(target => target?.Type == EntityType.Skill)
            .Where(target => teamId < 0 || (target.Team == teamId) == matchTeam)
            .ToList();

        return foundTargets.Count > 0;
    }

    public static bool GetAllEntitiesInRadius(Vector3 origin, float radius, out List<EntityController> foundTargets,
        int teamId = -1, bool matchTeam = false)
    {
        var found = Physics2D.OverlapCircleAll(origin, radius);

        // Any entity type passes; only colliders without an EntityController are dropped.
        foundTargets = found.Select(hitTarget => hitTarget.GetComponent<EntityController>())
            .Where(target => target != null)
            .Where(target => teamId < 0 || (target.Team == teamId) == matchTeam)
            .ToList();

        return foundTargets.Count > 0;
    }
}
