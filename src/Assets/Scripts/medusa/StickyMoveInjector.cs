/*
 * Builds a movement that pins a DummyProjectile onto its target entity every update. When there is
 * no target, the target is tagged "boss", or the target later disappears, the movement is replaced
 * by a StraightMove at speed along the projectile's facing.
 */
using UnityEngine;

public class StickyMoveInjector : ProjectileMoveInjector
{
    [SerializeField] private float speed = 6;

    public override ProjectileMove GetMove()
    {
        return new StickyMove() { speed = speed };
    }
}

public class StickyMove : ProjectileMove
{
    public EntityController targetEntity;
    public DummyProjectile projectile;
    public float speed;

    private Vector3 target;

    public override void Move(Vector3 target, IProjectileEntity projectile)
    {
        // Only a DummyProjectile is handled; for any other projectile nothing is set up.
        if (!(projectile is DummyProjectile)) return;

        var dummyProjectile = projectile as DummyProjectile;

        this.projectile = dummyProjectile;
        this.target = target;

        targetEntity = dummyProjectile.TargetEntity;

        var dummy = dummyProjectile.transform;
        // The projectile faces the target point before the branch, so a straight fallback flies
        // toward that point.
        dummy.right = target - dummy.position;

        if (!targetEntity || targetEntity.IsOfTag("boss"))
        {
            ReplaceMovement();
        }
        else
        {
            // A valid target gets the projectile placed on the target point at once.
            dummyProjectile.transform.position = target;
        }
    }

    public override void MoveUpdate()
    {
        if (targetEntity)
        {
            projectile.transform.position = targetEntity.transform.position;
        }
        else
        {
            ReplaceMovement();
        }
    }

    private void ReplaceMovement()
    {
        projectile.move = new StraightMove(speed);

        // The new velocity follows the facing, which points at the original target point.
        projectile.RigidBody.velocity = projectile.transform.right * speed;
    }
}
