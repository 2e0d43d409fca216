/*
 * Creates a fresh targeter on each call, so the hit list and remaining count belong to one
 * projectile.
 */
using UnityEngine;

public class PenetrationTargeterInjector : ProjectileTargeterInjector
{
    [SerializeField] private int numTargets = -1;
    [SerializeField] private TargetType targetType;

    public override ProjectileTargeter GetTargeter()
    {
        return new PenetrationTargeter
        {
            NumTargets = numTargets,
            TargetType = targetType
        };
    }
}
