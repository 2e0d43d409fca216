/*
 * Steers a bouncing projectile from target to target. A real collision applies the projectile's
 * effects to a valid enemy unit and spends one of two bounces. A null collision acts as a retarget
 * request and redirects the projectile at most every half second. TryFindTarget picks the next
 * unit within 30 units and hands its position to ProjectileMovement.Move. When no other candidate
 * exists, it falls back to the last unit hit.
 */
using System.Linq;
using UnityEngine;

/// <summary>
///     Targeter that bounces x number of times using ProjectileMove.
/// </summary>
public class CupidTargeter : ProjectileTargeter
{
    public ProjectileMove ProjectileMovement;
    /// <summary>
    /// Counted down only on null-collision retargets; a starting value of -1 never reaches 0 there.
    /// </summary>
    public int MaxBounces = -1;

    private int bounces = 2;
    private float timer;
    private EntityController lastTarget = null;

    public override bool CheckHit(Collider2D collision, EntityController owner, IProjectileEntity projectile)
    {
        if (bounces <= 0)
            return true;

        if (!collision)
        {
            if (timer > Time.time)
                return false;

            // Throttles retargeting to once per 0.5 seconds.
            timer = Time.time + 0.5f;

            if (!TryFindTarget(collision, owner, projectile))
                return true;
            projectile.TriggerEffects(null);
            lastTarget = null;
            MaxBounces--;
            return MaxBounces == 0;
        }


        var entity = collision.gameObject.GetComponent<EntityController>();
        // Skips the owner, the unit just hit, non-units and same-team entities, so one unit is not
        // hit twice in a row.
        if (!entity ||
            entity == owner ||
            entity == lastTarget ||
            entity.Type != EntityType.Unit ||
            entity.Team == projectile.Entity.Team)
            return false;
        lastTarget = entity;
        projectile.TriggerEffects(entity);

        bounces--;
        if (bounces <= 0)
            return true;

        // True here only when no next target can be found.
        return !TryFindTarget(collision, owner, projectile);
    }

    private bool TryFindTarget(Collider2D collision, EntityController owner, IProjectileEntity projectile)
    {
        var myPos = projectile.transform.position;
        if (!TargetSelectionHelper.GetAllUnitsInRadius(myPos, 30f, out var unitsInRadius, projectile.Entity.Team, false))
            return false;

        var target = unitsInRadius
            .Where(x => x != lastTarget)
            .Select(hitTarget => hitTarget.GetComponent<BuffController>())
            .Where(value => value != null)
            .OrderBy(x => x.TryGetBuff("Lover", out var result))
            .ThenBy(x => Vector2.Distance(myPos, x.transform.position))
            .FirstOrDefault();
        // With no new candidate, the projectile is sent back at the last unit hit, if there is
        // one.
        if (!target && !lastTarget)
            return false;
        if (!target)
            ProjectileMovement.Move(lastTarget.transform.position, projectile);
        else
            ProjectileMovement.Move(target.transform.position, projectile);
        return true;
    }
}
