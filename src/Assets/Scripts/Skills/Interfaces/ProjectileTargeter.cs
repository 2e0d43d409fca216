/*
 * Base for hit rules: CheckHit decides whether a collider counts as a hit for a projectile and its
 * owner.
 */
using UnityEngine;
using Utility;

public abstract class ProjectileTargeter
{
    public abstract bool CheckHit(Collider2D collision, EntityController owner, IProjectileEntity projectile);
}
