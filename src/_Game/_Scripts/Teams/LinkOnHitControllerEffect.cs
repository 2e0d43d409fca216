/*
 * Copies the owner's on-hit effects onto the target's OnHitController; nothing happens unless both
 * target and owner exist and each carries one.
 */
using UnityEngine;

public class LinkOnHitControllerEffect : EffectBase
{
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if(target == null || owner == null)
        {
            return;
        }
        var targetOnHit = target.GetComponent<OnHitController>();
        var ownerOnHit = owner.GetComponent<OnHitController>();
        if (targetOnHit == null || ownerOnHit == null) return;
        targetOnHit.CopyEffects(ownerOnHit, true);
    }

    public override void LoadAttributes(AttributeController attributeController) { }
}
