/*
 * Hands a hit rule, built by GetTargeter, to a receiver on the same GameObject. Registration
 * happens in Awake, so overrides must call base.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Utility;

public abstract class ProjectileTargeterInjector : MonoBehaviour
{
    protected virtual void Awake()
    {
        var receiverScipt = GetComponent<IInjectorReceiver>();
        receiverScipt?.ChangeTargeter(this);
    }
    public abstract ProjectileTargeter GetTargeter();
}
