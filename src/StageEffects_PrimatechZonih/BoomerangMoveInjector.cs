/*
 * Supplies BoomerangMove instances configured from the inspector. Each GetMove call builds a fresh
 * one, with the owner of this projectile's entity as the steering target.
 */
using UnityEngine;

public class BoomerangMoveInjector : ProjectileMoveInjector {

    [SerializeField] float speed = 6f;
    [SerializeField] float speedReturnFactor = 0.5f;
    [SerializeField] float maxDuration;
    [SerializeField] float reverseDelay = 0.3f;

    private EntityController boomerangOwner;

    protected override void Awake()
    {

        // The owner is fetched before base.Awake, so it is already set if base.Awake asks for a
        // move.
        var ec = gameObject.GetComponentPlugged<EntityController>();
        boomerangOwner = ec.GetOwner();

        base.Awake();

    }

    void Start() {

        var smartProjectile = gameObject.GetComponent<SmartProjectile>();

    }

    public override ProjectileMove GetMove()
    {
        return new BoomerangMove()
        {
            speed = this.speed, 
            speedReturnFactor = this.speedReturnFactor, 
            maxDuration = this.maxDuration,
            reverseDelay = this.reverseDelay,
            boomerangOwner = this.boomerangOwner
            
        };
    }
}
