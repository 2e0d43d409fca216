using UnityEngine;

/// <summary>
/// Allows spawning outside the combat camera viewport
/// by giving the smart projectile a longer out-of-camera buffer.
/// </summary>
public class OutOfCameraSmartProjectileSetter : MonoBehaviour
{
    [SerializeField]
    private float bufferTime = 2f;

    private void Awake()
    {
        // This runs in Awake, so the buffer is in place before SmartProjectile's Start reads it.
        if (TryGetComponent(out SmartProjectile projectile))
        {
            projectile.BufferOutOfCamera = this.bufferTime;
        }
    }
}
