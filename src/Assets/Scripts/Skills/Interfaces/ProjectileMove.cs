/*
 * Base for projectile movement strategies: Move starts travel toward a target, and MoveUpdate
 * advances it.
 */
using UnityEngine;
using Utility;

public abstract class ProjectileMove
{
    public abstract void Move(Vector3 target, IProjectileEntity projectile);
    public abstract void MoveUpdate();
}
