/*
 * Builds a StraightMove that uses the serialized speed.
 */
using UnityEngine;

public class StraightMoveInjector : ProjectileMoveInjector
{
    [SerializeField]
    float speed = 6f;

    public override ProjectileMove GetMove()
    {
        // Each call returns a separate move object.
        return new StraightMove(this.speed);
    }
}
