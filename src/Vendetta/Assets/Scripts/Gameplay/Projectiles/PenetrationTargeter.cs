/*
 * Hit test for piercing projectiles. Effects fire once on each new character entity of the wanted
 * team, and CheckHit returns true once NumTargets hits are used up. A negative NumTargets allows
 * unlimited hits.
 */
using System.Collections.Generic;
using UnityEngine;

public class PenetrationTargeter : ProjectileTargeter
{
    public int NumTargets = -1;
    public TargetType TargetType;

    private List<EntityController> alreadyTargeted = new List<EntityController>();

    public override bool CheckHit(Collider2D collision, EntityController owner, IProjectileEntity projectile)
    {
        // With no collider, effects fire without a target and the check reports true at once.
        if (!collision)
        {
            projectile.TriggerEffects(null);
            return true;
        }
        EntityController collisionEntity = collision.GetComponent<EntityController>();

        if (!collisionEntity || collisionEntity == owner || collisionEntity.Type != EntityType.character ||
            alreadyTargeted.Contains(collisionEntity))
        {
            return false;
        }

        // Recorded before the team check, so an entity of the wrong team is never checked again
        // either.
        alreadyTargeted.Add(collisionEntity);

        bool shouldHit = TargetType switch
        {
            TargetType.Enemy => collisionEntity.Team != projectile.Entity.Team,
            TargetType.Ally => collisionEntity.Team == projectile.Entity.Team,
            _ => true,
        };

        if (!shouldHit)
            return false;
        
        projectile.TriggerEffects(collisionEntity);

        if (NumTargets < 0)
        {
            return false;
        }

        // Example: NumTargets 2 returns false on the first valid hit and true on the second.
        NumTargets--;
        if (NumTargets == 0) 
            return true;

        return false;
    }
}
