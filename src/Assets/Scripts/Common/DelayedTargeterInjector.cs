/*
 * Supplies projectiles with a targeter that ignores all collisions for a set time after it is
 * created. Once the delay has passed, the first unit of the configured team gets the projectile's
 * effects. A null collision triggers the effects with no target.
 */
using System;
using UnityEngine;

public class DelayedTargeterInjector : ProjectileTargeterInjector {
    [SerializeField] private float delay = 1;
    [SerializeField] private TargetType targetType;

    public override ProjectileTargeter GetTargeter() {
        // A new targeter is built on each call, so the delay counts from that call, not from when
        // this injector was set up.
        return new DelayedTargeter(targetType, delay);
    }
}

public class DelayedTargeter : SingleTargeter {
    /// <summary>
    /// Absolute game time at which hits start to count.
    /// </summary>
    private readonly float timer;
    
    public override bool CheckHit(Collider2D collision, EntityController owner, IProjectileEntity projectile) {
        // Created at time 10 with delay 1, every call returns false until Time.time reaches 11.
        if (timer > Time.time) return false;

        if (!collision) {
            // A null collision still fires the effects, with a null target, and reports a hit.
            projectile.TriggerEffects(null);
            return true;
        }
        
        var entityController = collision.GetComponent<EntityController>();
        // Only entities of type Unit can be hit. Anything else is passed through.
        if (!entityController || entityController.Type != EntityType.Unit) return false;
        
        var isTargetTeam = this.TargetType switch {
            TargetType.Enemy => entityController.Team != owner.Team,
            TargetType.Ally => entityController.Team == owner.Team,
            _ => true
        };
        
        if (!isTargetTeam) return false;
        projectile.TriggerEffects(entityController);
        return true;
    }

    public DelayedTargeter(TargetType targetType, float delay) {
        this.TargetType = targetType;
        this.timer = Time.time + delay;
    }
}
