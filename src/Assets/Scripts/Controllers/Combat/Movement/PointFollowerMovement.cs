/*
 * Moves this object toward a target transform plus an offset each frame. The speed change grows
 * with distance and is capped at three above base speed. Inside stopRadius the direction is zero.
 */
using UnityEngine;
using Utility;

public class PointFollowerMovement : MovementOperator
{
    [SerializeField] private float stopRadius = 0.1f;
    private Transform followPoint;
    private Vector3 offset;

    void Update()
    {
        // With no target set, Update sends nothing to the controller.
        if (!followPoint) return;
        
        var targetPos = followPoint.position + offset;

        var distance = Vector3.Distance(transform.position, targetPos);
        var dir = distance > stopRadius ? transform.position.DirectionTo(targetPos) : Vector3.zero;

        // Lerp clamps distance/0.3 to 0..1. For example, at distance 0.15 with speed 4, extraSpeed
        // is 0.275, and speedOffset is min(7, 5.1) - 4 = 1.1. From 0.3 up, the +3 cap holds.
        var extraSpeed = Mathf.Lerp(-0.6f, 1 + distance, distance / 0.3f);
        var speed = movementController.GetSpeed();
        var speedOffset = Mathf.Min(speed + 3f, speed * (1f + extraSpeed)) - speed;
        if (movementController.IsSlowed())
            speedOffset /= 2;
        movementController.Move(dir, speedOffset);
    }

    public void SetTarget(Transform point)
    {
        followPoint = point;
    }

    public void SetOffset(Vector3 newOffset)
    {
        offset = newOffset;
    }

    public void ShiftFollowPos(float value)
    {
        if (!followPoint) return;
        // Scales the target transform's own local position, so anything else following that point
        // moves too.
        followPoint.localPosition *= value;
    }
}
