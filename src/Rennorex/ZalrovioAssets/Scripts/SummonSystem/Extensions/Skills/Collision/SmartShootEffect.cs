/*
 * Effect that spawns a copy of a projectile prefab and launches it toward a point. Awake caches
 * the host's entity, attribute, on-hit and on-damage controllers. Each projectile is then linked
 * to them through team, attribute owner, copied on-hit effects and, when present, on-damage owner.
 * The ActivateDirect overloads skip the target check, and the protected virtual FireProjectile
 * pair lets subclasses reuse or replace the spawn step.
 */
using UnityEngine;

public class SmartShootEffect : EffectBase
{
    [SerializeField] private SmartProjectile smartProjectileRef;

    public System.Action<SmartProjectile> OnProjectileFire;

    private EntityController entityController;
    private AttributeController attributeController;
    private OnHitController onHitController;
    private OnDamageController onDamageController;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        onHitController = gameObject.GetComponentPlugged<OnHitController>();
        onDamageController = gameObject.GetComponentPlugged<OnDamageController>() ;
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }
        // The projectile starts at the host's position and is launched at the target's current
        // position.
        FireProjectile(target.transform.position);
    }

    public void ActivateDirect(Vector3 direction)
    {
        FireProjectile(direction);
    }

    public void ActivateDirect(Vector3 initialPosition, Vector3 direction)
    {
        FireProjectile(initialPosition, direction);
    }

    protected virtual void FireProjectile(Vector3 firePos)
    {
        FireProjectile(transform.position, firePos);
    }

    protected virtual void FireProjectile(Vector3 initialPosition, Vector3 direction)
    {
        SmartProjectile projectile = Instantiate(smartProjectileRef, initialPosition, Quaternion.identity, null);
        projectile.GetComponent<EntityController>().LinkTeam(entityController);
        projectile.GetComponent<AttributeController>().SetNewOwner(attributeController);
        projectile.GetComponent<OnHitController>().CopyEffects(onHitController, true);
        projectile.GetComponent<OnDamageController>()?.SetNewOwner(onDamageController);
        // Activation comes after team, owner and effects are copied onto the projectile.
        projectile.gameObject.SetActive(true);
        projectile.Launch(direction);
        // Listeners receive the projectile after it has been launched.
        OnProjectileFire?.Invoke(projectile);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
