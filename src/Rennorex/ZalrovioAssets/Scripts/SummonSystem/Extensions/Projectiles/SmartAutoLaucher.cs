/*
 * Launches the attached projectile automatically after an optional delay. It aims at the closest
 * unit found in range or, unless it must wait for a target, at a fixed point. OnProjectileFire
 * reports the projectile once, whether the projectile was launched or hit something first.
 */
using System.Collections;
using UnityEngine;

public class SmartAutoLaucher : MonoBehaviour
{
    public SmartProjectile SmartProjectile { get; set; }
    [SerializeField] private float autoLaunchDelay;
    [SerializeField] private float range = 30f;
    [SerializeField] private bool onlyFireWithTarget;
    [SerializeField] private FXEffect onFireEffect;

    public System.Action<SmartProjectile> OnProjectileFire;

    private EntityController entityController;
    private bool fired;

    private void Awake()
    {
        SmartProjectile = GetComponent<SmartProjectile>();
        entityController = GetComponent<EntityController>();
    }

    private void OnEnable()
    {
        // Relies on Awake having cached SmartProjectile. A hit before launch still counts as the
        // fire event through ProjectilePremature.
        SmartProjectile.OnProjectileHit += ProjectilePremature;
    }

    private void OnDisable()
    {
        SmartProjectile.OnProjectileHit -= ProjectilePremature;
    }

    private IEnumerator Start()
    {
        if (autoLaunchDelay > 0)
        {
            yield return new WaitForSeconds(autoLaunchDelay);
        }
        // Polls once per frame until a target appears. With onlyFireWithTarget false it launches
        // on the first pass whether or not a unit was found.
        while (true)
        {
            if (TargetSelectionHelper.GetClosestUnitInRadius(transform.position, range,
                out EntityController targetTransform, entityController.Team, false))
            {
                Launch(targetTransform.transform.position);
                break;
            }
            else if (!onlyFireWithTarget)
            {
                // With no target found, it aims at the point (-100, -100, -100).
                Launch(Vector3.one * -100);
                break;
            } 
            else
            {
                yield return null;
            }
        }
    }

    private void Launch(Vector3 direction)
    {
        // Detaches so the projectile no longer moves with its former parent.
        transform.SetParent(null);
        SmartProjectile.Launch(direction);
        onFireEffect?.Activate(null, null, null);
        // fired limits OnProjectileFire to one call, shared with ProjectilePremature.
        if (fired)
        {
            return;
        }
        fired = true;
        OnProjectileFire?.Invoke(SmartProjectile);
    }

    private void ProjectilePremature(SmartProjectile smartProjectile)
    {
        if (fired)
        {
            return;
        }
        fired = true;
        OnProjectileFire?.Invoke(smartProjectile);
    }
}
