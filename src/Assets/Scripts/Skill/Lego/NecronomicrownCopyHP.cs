/*
 * Sets the target's "hp" attribute to half of the owner's "hp" value. An owner with 80 gives the
 * target 40. It does nothing without a target or an owner.
 */
using UnityEngine;

public class NecronomicrownCopyHP : EffectBase
{
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !owner) return;
        var attOwner = owner.GetComponent<AttributeController>();
        var attTarget = target.GetComponent<AttributeController>();
        var ownerHp = attOwner.GetAttribute("hp");
        attTarget.SetAttribute("hp",
            new AttributeValue(ownerHp.Value / 2, 0));
    }

    public override void LoadAttributes(AttributeController attributeController) { }
}
