/*
 * Moves a projectile in a straight line. Move turns the projectile to face the target and gives it
 * a constant velocity; MoveUpdate does nothing because the rigidbody keeps that velocity.
 */
using UnityEngine;

public class StraightMove : ProjectileMove
{
    private readonly float speed;
    public           bool  debug;

    public StraightMove(float speed)
    {
        this.speed = speed;
    }

    public override void Move(Vector3 target, IProjectileEntity projectile)
    {
        var t = projectile.transform;
        // Setting transform.right points the projectile at the target, and its new right vector
        // then gives the unit direction for the velocity.
        t.right              = target - t.position;
        projectile.RigidBody.velocity = t.right * this.speed;
    }

    public override void MoveUpdate()
    {
    }
}
