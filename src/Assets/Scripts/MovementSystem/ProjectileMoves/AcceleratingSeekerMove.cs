/*
 * Moves a projectile that speeds up over time and homes in on a target. Move must be called first:
 * it aims at the given point, sets the starting velocity, and caches the transform, rigidbody and
 * entity. Each MoveUpdate then picks up the closest unit within 30 units if it has no target,
 * turns toward it at RotationSpeed degrees per second, and sets a speed interpolated from
 * SpeedStart to SpeedEnd over Duration.
 */
using UnityEngine;
using Utility;

public class AcceleratingSeekerMove : ProjectileMove
{
    public float SpeedStart;
    public float SpeedEnd;
    public float Duration;
    public float RotationSpeed = 180f;

    private float timePassed;

    private Rigidbody2D rb;
    private EntityController entityController;
    private Transform myTransform;
    private Transform seekTarget;
    
    public override void Move(Vector3 target, IProjectileEntity projectile)
    {
        myTransform = ((Component)projectile).transform;
        // Setting right points the projectile's local x axis at the aim point, so velocity along
        // right travels straight there.
        myTransform.right = (target - myTransform.position);
        projectile.RigidBody.velocity = myTransform.right * SpeedStart;
        entityController = myTransform.GetComponent<EntityController>();
        rb = projectile.RigidBody;
    }

    public override void MoveUpdate()
    {
        UpdateTarget();
        Rotate();
        timePassed += Time.deltaTime;
        // Lerp clamps its factor. With SpeedStart 0, SpeedEnd 12 and Duration 3, the speed is 6 at
        // 1.5 s and stays at 12 after 3 s.
        rb.velocity = myTransform.right * Mathf.Lerp(SpeedStart, SpeedEnd, timePassed / Duration);
    }

    private void UpdateTarget()
    {
        // A target is kept until it becomes null under Unity's check, for example when destroyed,
        // and the search then resumes.
        if (seekTarget)
            return;

        EntityController target;
        // Passes the projectile's own team to the helper; if nothing is found the projectile keeps
        // flying straight.
        var ret = TargetSelectionHelper.GetClosestUnitInRadius(myTransform.position, 30f, out target, entityController.Team); 
        
        if (!ret)
            return;

        seekTarget = target.transform;
    }

    private void Rotate()
    {
        if (!seekTarget)
            return;

        var targetAngle = Helper.GetAngleFromVector(myTransform.position.DirectionTo(seekTarget.position));

        // MoveTowardsAngle takes the short way around 360°, with the step capped by RotationSpeed
        // times the frame time.
        targetAngle = Mathf.MoveTowardsAngle(myTransform.eulerAngles.z, targetAngle, RotationSpeed * Time.deltaTime);
        myTransform.eulerAngles = new Vector3(0, 0, targetAngle);
    }
}
