/*
 * Builds CupidTargeter instances that share the SmartProjectile's movement and the configured
 * bounce limit, with the movement fetched before base.Awake runs. Each GetTargeter call returns a
 * fresh targeter with its own bounce and last-target state.
 */
using UnityEngine;

/// <summary>
///     Targeter that bounces x number of times using ProjectileMove.
/// </summary>
public class CupidTargeterInjector : ProjectileTargeterInjector
{
    [SerializeField] private int maxBounces = -1;

    private ProjectileMove projectileMovement;

    protected override void Awake()
    {
        var smart = gameObject.GetComponentPlugged<SmartProjectile>();
        projectileMovement = smart.GetMovement();
        base.Awake();
    }

    public override ProjectileTargeter GetTargeter()
    {
        return new CupidTargeter
        {
            ProjectileMovement = projectileMovement,
            MaxBounces = maxBounces
        };
    }
}
