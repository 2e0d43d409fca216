/*
 * Pushes a non-boss target's Rigidbody2D away from a reference point, or pulls it toward that
 * point. The reference is the owner's position when an owner is given, otherwise this object's
 * position stored by LoadAttributes.
 */
using UnityEngine;

public class KnockBackEffect : EffectBase
{
    [SerializeField] private float force = 200;
    [SerializeField] private bool normalized = true;
    [SerializeField] private bool pullInstead;
    [SerializeField] private bool constantByMass;
    [SerializeField] private bool constantBySlow;
    [SerializeField] private bool forceOwner;
    
    private Vector3 charPosition;
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || target.Tags.Contains("boss")) return;
        // With forceOwner set, an effect without an owner does nothing instead of falling back to
        // the stored position.
        if (forceOwner && !owner) return;
        if (owner) charPosition = owner.transform.position;
        // Without normalizing, the push grows with the target's distance from the reference point.
        Vector3 dir = target.transform.position - charPosition;
        if (pullInstead)
        {
            dir *= -1;
        }
        if (normalized)
        {
            dir = dir.normalized;
        }
        Vector3 moveVector = dir * force;
        var rb = target.GetComponent<Rigidbody2D>();
        if (!rb) return;
        // Scaling by mass gives every body the same acceleration. Otherwise a slowed target,
        // meaning any flat or multiplier mSlow above zero, gets five times the force.
        if (constantByMass)
        {
            moveVector *= rb.mass;
        } else if (constantBySlow)
        {
            var attributeController = target.GetComponent<AttributeController>();
            if (attributeController)
            {
                var slow = attributeController.GetAttribute("mSlow");
                if (slow.Flat > 0 || slow.Mult > 0)
                {
                    moveVector *= 5;
                }
            }
        }
        rb.AddForce(moveVector);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        charPosition = gameObject.transform.position;
    }
}
