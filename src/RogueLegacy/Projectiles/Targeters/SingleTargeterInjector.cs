/*
 * Factory that gives each caller a new SingleTargeter with the Inspector-set target type, so the
 * one-shot flag is never shared between projectiles.
 */
using UnityEngine;

public class SingleTargeterInjector : ProjectileTargeterInjector
{
    [SerializeField] private TargetType targetType;

    public override ProjectileTargeter GetTargeter()
    {
        return new SingleTargeter()
        {
            TargetType = targetType
        };
    }
}
