/*
 * Decides what a boomerang hits. Each unit it meets triggers effects once and starts a soft
 * reverse. A call without a collider triggers effects with no target, then either reverses the
 * boomerang or fires FailSkill.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoomerangTargeter : ProjectileTargeter
{

    public BoomerangMove BoomerangMove;
    public BaseSkill FailSkill;

    bool isReversing = false;
    float firstWallDelay = -1;

    List<EntityController> alreadyTargeted = new List<EntityController>();

    public BoomerangTargeter(BoomerangMove boomerangMove, BaseSkill failSkill)
    {
        this.FailSkill = failSkill;
        this.BoomerangMove = boomerangMove;
        // boomerangMove must not be null. Every reversal, including those from BoomerangMove's own
        // timer, reaches this targeter through this subscription.
        this.BoomerangMove.OnReverse += Reverse;
    }

    void Reverse() {
        firstWallDelay = Time.time + 0.2f;
        isReversing = true;
    }

    public override bool CheckHit(Collider2D collision, EntityController owner, IProjectileEntity projectile)
    {
        // The first call with no collider forces a hard reverse, whose OnReverse sets
        // firstWallDelay to now plus 0.2 s, so it returns false. Such calls within 0.2 s of a
        // reversal also return false, and later ones fire FailSkill and return true.
        if (!collision) {

            projectile.TriggerEffects(null);
            if(firstWallDelay == -1)
                BoomerangMove.Reverse(true);

            if(firstWallDelay > Time.time)
                return false;

            if(FailSkill)
                FailSkill.TrySkill(out float fail);

            return true;
        }

        var targetEntity = collision.GetComponent<EntityController>();

        // Only the Unit type counts, and each entity is hit at most once.
        if (!targetEntity || targetEntity.Type != EntityType.Unit || alreadyTargeted.Contains(targetEntity)) return false;

        // Teammates of the projectile are ignored on the way out but can be hit once it is
        // reversing.
        if (!isReversing && targetEntity.Team == projectile.Entity.Team) return false;

        alreadyTargeted.Add(targetEntity);

        projectile.TriggerEffects(targetEntity);

        BoomerangMove.Reverse();

        return false;
    }

}
