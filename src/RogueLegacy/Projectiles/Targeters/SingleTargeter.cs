/*
 * Projectile targeter that triggers its projectile's effects at most once. A null collision
 * triggers with no target; otherwise only an enemy-type entity other than the owner, whose team
 * fits TargetType, counts.
 */
using UnityEngine;

public class SingleTargeter : ProjectileTargeter
{
    public TargetType TargetType;
    /// <summary>
    /// Set after the first trigger, and every later check then returns false, so each instance
    /// serves one hit.
    /// </summary>
    private bool used = false;

    public override bool CheckHit(Collider2D collision, EntityController owner, IProjectileEntity projectile)
    {
        if (used) return false;

        // A missing collider fires the effects with a null target and uses up the single hit.
        if (!collision)
        {
            projectile.TriggerEffects(null);
            used = true;
            return true;
        }

        var entity = collision.GetComponent<EntityController>();

        if (!entity || entity == owner || entity.Type != EntityType.Enemy) return false;

        // Enemy requires a different team and Ally the same team; any other value accepts both.
        var valid = TargetType switch
        {
            TargetType.Enemy => entity.Team != projectile.Entity.Team,
            TargetType.Ally => entity.Team == projectile.Entity.Team,
            _ => true
        };
        if (!valid) return false;

        projectile.TriggerEffects(entity);
        used = true;
        return true;
    }
}
