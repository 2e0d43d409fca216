/*
 * Moves a projectile in a straight line toward the target position given at launch, with speed
 * changing linearly from speedStart to speedEnd over duration seconds.
 */
using UnityEngine;

public class AcceleratingStraightMove : ProjectileMove
{
    public float speedStart;
    public float speedEnd;
    public float duration;
    private float timePassed;
    private Rigidbody2D rb;
    private Vector3 right;

    public override void Move(Vector3 target, IProjectileEntity projectile)
    {
        Transform transform = ((Component)(object)projectile).transform;
        transform.right = target - transform.position;
        projectile.RigidBody.velocity = transform.right * speedStart;
        this.right = transform.right;
        this.rb = projectile.RigidBody;
    }

    public override void MoveUpdate()
    {
        this.timePassed += Time.deltaTime;
        // Lerp clamps its fraction, so once duration has passed the speed holds at speedEnd.
        this.rb.velocity = this.right * Mathf.Lerp(speedStart, speedEnd, this.timePassed / this.duration);
    }
}
