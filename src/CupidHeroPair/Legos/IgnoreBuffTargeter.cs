/*
 * One-shot projectile targeter that returns false for everything after its first hit or null
 * collision. A null collision fires the effects with no target and finishes. A real collision
 * counts only for a unit other than the owner that matches TargetType by team. That unit must also
 * have a BuffController and lack the IgnoreBuffId buff.
 */
using UnityEngine;

/// <summary>
///     Targeter that activates once and ignores certain targets that have a buff.
/// </summary>
public class IgnoreBuffTargeter : ProjectileTargeter
{
    public string IgnoreBuffId;
    public TargetType TargetType;
    private bool used;

    public override bool CheckHit(Collider2D collision, EntityController owner, IProjectileEntity projectile)
    {
        if (used) return false;

        if (!collision)
        {
            projectile.TriggerEffects(null);
            used = true;
            return true;
        }

        var entity = collision.gameObject.GetComponent<EntityController>();
        if (!entity || entity == owner || entity.Type != EntityType.Unit)
            return false;

        // Any TargetType other than Enemy or Ally accepts units from both teams.
        var useful = TargetType switch
        {
            TargetType.Enemy => entity.Team != projectile.Entity.Team,
            TargetType.Ally => entity.Team == projectile.Entity.Team,
            _ => true
        };
        if (!useful)
            return false;

        if (!collision.TryGetComponent<BuffController>(out var entityBuffs))
            return false;

        if (entityBuffs.TryGetBuff(IgnoreBuffId, out var buff))
            return false;

        projectile.TriggerEffects(entity);
        used = true;
        return true;
    }
}
