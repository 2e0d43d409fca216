/*
 * Creates a new AcceleratingStraightMove with the inspector-set speeds and duration on each call,
 * so every projectile gets its own elapsed time.
 */
using UnityEngine;

public class AcceleratingStraightMoveInjector : ProjectileMoveInjector
{
    [SerializeField]
    private float speedStart;
    [SerializeField]
    private float speedEnd;
    [SerializeField]
    private float duration;

    public override ProjectileMove GetMove()
    {
        return new AcceleratingStraightMove
        {
            speedStart = this.speedStart,
            speedEnd = this.speedEnd,
            duration = this.duration
        };
    }
}
