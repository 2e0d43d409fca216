/*
 * Supplies a new targeter on each call whose CheckHit returns false for every collision, so no
 * contact registers a hit through it.
 */
using UnityEngine;

public class NoTargeterInjector : ProjectileTargeterInjector
{
    public override ProjectileTargeter GetTargeter()
    {
        return new NoTargeter();
    }
}

public class NoTargeter : ProjectileTargeter
{
    public override bool CheckHit(Collider2D collision, EntityController owner, IProjectileEntity projectile)
    {
        return false;
    }
}
