/*
 * Straight-line projectile movement aimed at a given point or at the closest enemy within 30
 * units. It can ease its speed from speed to speedEnd over duration seconds. Move picks the
 * direction once, and MoveUpdate, called each physics step by the projectile, applies the speed
 * ramp.
 */
using UnityEngine;

public class AutoStraightMove : ProjectileMove
{
    public float speed = 6;
    public float speedEnd = 6;
    public float duration;

    float timePassed;
    Rigidbody2D rb;
    Vector2 right;
    bool active;

    public override void Move(Vector3 target, IProjectileEntity projectile)
    {
        Transform projectileTransform = ((Component)projectile).transform;

        // Vector3.one * -100 means that no target point was given, and any other value is aimed at
        // directly.
        if (target != Vector3.one * -100)
        {
            SetUp(projectile.RigidBody, target - projectileTransform.position);
            return;
        }

        EntityController caster = ((Component)projectileTransform).GetComponent<EntityController>();

        if (TargetSelectionHelper.GetClosestUnitInRadius(projectileTransform.position, 30f,
            out EntityController targetEntity, caster.Team, false))
        {
            SetUp(projectile.RigidBody, targetEntity.transform.position - projectileTransform.position);
        }
        else
        {
            // With no enemy found, the projectile flies along its current facing at the start
            // speed. SetUp is skipped, so the ramp never runs.
            projectile.RigidBody.velocity = projectileTransform.right * speed;
        }
    }

    public override void MoveUpdate()
    {
        // A zero duration means constant speed. Example: speed 6, speedEnd 2 and duration 1 give 4
        // after half a second. The clamp then holds timePassed at duration, so velocity keeps
        // being set to speedEnd.
        if (!active || duration == 0 || timePassed > duration)
        {
            return;
        }
        timePassed += Time.deltaTime;
        timePassed = Mathf.Min(timePassed, duration);
        rb.velocity = right * Mathf.Lerp(speed, speedEnd, timePassed / duration);
    }

    private void SetUp(Rigidbody2D projectileRigidBody,
        Vector2 direction)
    {
        projectileRigidBody.transform.right = direction;
        projectileRigidBody.velocity = direction.normalized * speed;
        right = direction.normalized;
        rb = projectileRigidBody;
        active = true;
    }
}
