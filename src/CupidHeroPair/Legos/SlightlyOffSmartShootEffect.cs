using UnityEngine;

/// <summary>
///     Smart shoot effect that fires from a slightly randomized position.
/// </summary>
public class SlightlyOffSmartShootEffect : SmartShootEffect
{
    [SerializeField] private float varianceFactor = 0.1f;

    protected override void FireProjectile(Vector3 firePos)
    {
        // Offset is up to varianceFactor in any direction. z is zeroed to keep the shot on the 2D
        // plane.
        var mod = Random.insideUnitSphere * varianceFactor;
        mod.z = 0;
        base.FireProjectile(firePos + mod);
    }
}
