/*
 * Knocks a non-boss target backwards along its negative right axis; the force is multiplied by the
 * Rigidbody2D's mass, so a force of 200 gives the same acceleration whatever the mass.
 */
using UnityEngine;

public class BananaSlipEffect : EffectBase
{
    [SerializeField] private float force = 200f;
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (target == null || target.Tags.Contains("boss"))
        {
            return;
        }
        var rigidBody = target.GetComponent<Rigidbody2D>();
        if (rigidBody == null)
        {
            return;
        }

        var vectorForce = target.transform.right * force * -1f;
        vectorForce *= rigidBody.mass;

        rigidBody.AddForce(vectorForce);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
