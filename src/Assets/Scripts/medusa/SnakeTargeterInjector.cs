/*
 * Gives each projectile a new targeter that carries the inspector's target count and target type.
 * Its CheckHit returns false for every collision, so contact never registers a hit through it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnakeTargeterInjector : ProjectileTargeterInjector
{
    [SerializeField] private int numTargets = -1;
    [SerializeField] private TargetType targetType;

    public override ProjectileTargeter GetTargeter()
    {
        return new SnakeTargeter() { NumTargets = numTargets, TargetType = targetType };
    }
}

public class SnakeTargeter : ProjectileTargeter
{
    public TargetType TargetType;
    public int NumTargets = -1;

    private List<EntityController> alreadyTargeted = new List<EntityController>();

    public override bool CheckHit(Collider2D collision, EntityController owner, IProjectileEntity projectile)
    {
        return false;
    }
}
