/*
 * Supplies a projectile move whose Move and MoveUpdate both do nothing.
 */
using UnityEngine;

public class NoMoveInjector : ProjectileMoveInjector
{
    public override ProjectileMove GetMove()
    {
        return new NoMove();
    }
}

public class NoMove : ProjectileMove
{
    public override void Move(Vector3 target, IProjectileEntity projectile)
    {
    }
    public override void MoveUpdate()
    {
    }
}
