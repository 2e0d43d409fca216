/*
 * Kills the target outright through its Health component; a target without one is left unchanged.
 */
using UnityEngine;

public class InstantKillEffect : EffectBase
{
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (target == null)
        {
            return;
        }
        var targetHealth = target.GetComponent<Health>();
        targetHealth?.Die();
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
