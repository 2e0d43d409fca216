/*
 * Builds a new ParabolaMove from the inspector values on each call, so projectiles don't share a
 * move object.
 */
using UnityEngine;

public class ParabolaMoveInjector : ProjectileMoveInjector
{
    [SerializeField] private float duration;
    [SerializeField] private float selfDestroyDelay = 0.5f;
    [SerializeField] private ProjectileExpirationTimer projectileExpiration;

    public override ProjectileMove GetMove()
    {
        return new ParabolaMove
        {
            Duration = duration,
            SelfDestroyDelay = selfDestroyDelay,
            ProjectileExpiration = projectileExpiration
        };
    }
}
