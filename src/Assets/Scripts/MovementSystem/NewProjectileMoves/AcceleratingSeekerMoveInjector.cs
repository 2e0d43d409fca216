/*
 * Exposes seeker settings in the Inspector and returns a new AcceleratingSeekerMove with them on
 * each GetMove call; speedStart defaults to 0.
 */
using UnityEngine;

public class AcceleratingSeekerMoveInjector : ProjectileMoveInjector
{
    [SerializeField] private float speedStart;
    [SerializeField] private float speedEnd = 12f;
    [SerializeField] private float duration = 3f;
    [SerializeField] private float rotationSpeed = 180f;

    public override ProjectileMove GetMove()
    {
        return new AcceleratingSeekerMove
        {
            SpeedStart = speedStart,
            SpeedEnd = speedEnd,
            Duration = duration,
            RotationSpeed = rotationSpeed
        };
    }
}
