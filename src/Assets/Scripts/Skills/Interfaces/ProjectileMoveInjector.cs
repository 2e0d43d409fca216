/*
 * Hands a projectile movement strategy, built by GetMove, to a receiver on the same GameObject.
 */
using UnityEngine;

public abstract class ProjectileMoveInjector : MonoBehaviour
{
    protected virtual void Awake()
    {
        // Registration happens in Awake, so an overriding Awake must call base or the receiver
        // keeps its current movement.
        var receiverScipt = GetComponent<IInjectorReceiver>();
        receiverScipt?.ChangeMovement(this);
    }
    public abstract ProjectileMove GetMove();
}
