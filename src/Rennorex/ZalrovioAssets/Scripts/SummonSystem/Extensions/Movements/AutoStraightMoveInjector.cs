/*
 * Builds a new AutoStraightMove from the inspector's speed, end speed and duration, so each
 * projectile gets its own movement state.
 */
using UnityEngine;

public class AutoStraightMoveInjector : ProjectileMoveInjector
{
    [SerializeField] private float speed = 6;
    [SerializeField] private float speedEnd = 6;
    [SerializeField] private float duration;
    
    public override ProjectileMove GetMove()
    {
        return new AutoStraightMove() { speed = speed, duration = duration ,speedEnd = speedEnd};
    }
}
