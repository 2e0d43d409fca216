/*
 * Replaces a skill's projectile targeting with one that detonates on contact. The injector holds a
 * radius and a side, and GetTargeter builds an AoETargeter from them. CheckHit accepts a hit when
 * the collided unit fits the side. Detonate then gathers all units within the radius around the
 * projectile and triggers the projectile's effects on each.
 */
using UnityEngine;

/// <summary>
/// Injects into an existing skill. It activates the skill as an AoE affecting everyone in the area. 
/// Used for creating traps. To create an AoE attack, use the AoE effect in the effects of the skill instead.
/// </summary>
public class AoETargeterInjector : ProjectileTargeterInjector, IRadius
{
    [SerializeField] private float radius;
    [SerializeField] private TargetType targetType;

    /// <summary>
    /// Only targeters built by later GetTargeter calls see the new radius, since each AoETargeter
    /// copies the radius in its constructor.
    /// </summary>
    public void MultiplyRadius(float modifier)
    {
        radius *= modifier;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    public override ProjectileTargeter GetTargeter()
    {
        return new AoETargeter(targetType, radius);
    }
}

public class AoETargeter : ProjectileTargeter
{
    private readonly TargetType targetType;
    private readonly float radius;

    public AoETargeter(TargetType targetType, float radius)
    {
        this.targetType = targetType;
        this.radius = radius;
    }

    public override bool CheckHit(Collider2D collision, EntityController owner, IProjectileEntity projectile)
    {
        // With no collider the projectile detonates unconditionally and reports a hit.
        if (!collision)
        {
            Detonate(owner, projectile);

            return true;
        }

        var hitEntityController = collision.GetComponent<EntityController>();

        // Non-entities, the owner itself and entities that are not units return false without
        // detonating.
        if (!hitEntityController || hitEntityController == owner || hitEntityController.Type != EntityType.Unit)
        {
            return false;
        }

        // Any type other than Enemy or Ally accepts both teams.
        var isValidtarget = targetType switch
        {
            TargetType.Enemy => hitEntityController.Team != owner.Team,
            TargetType.Ally => hitEntityController.Team == owner.Team,
            _ => true,
        };

        if (!isValidtarget)
        {
            return false;
        }

        Detonate(owner, projectile);

        return true;
    }

    private void Detonate(EntityController owner, IProjectileEntity projectile)
    {
        var team = targetType == TargetType.All ? -1 : owner.Team;
        var isAlly = targetType == TargetType.Ally;

        // The projectile must be a Component to supply a position. Team and ally filtering match
        // AoEEffect, but no global flag is passed.
        var hasUnits = TargetSelectionHelper.GetAllUnitsInRadius((projectile as Component).transform.position, radius, out var targets, team, isAlly);

        if (!hasUnits)
        {
            return;
        }

        foreach (var target in targets)
        {
            projectile.TriggerEffects(target);
        }
    }
}
