/*
 * Adds a fixed AttributeValue to one attribute of the target on every activation, so repeated
 * activations add up. Targets without an AttributeController are skipped.
 */
using UnityEngine;

public class GainAttributeEffect : EffectBase
{
    [SerializeField] private string attributeId = "dmg";
    [SerializeField] private AttributeValue stackValue = new AttributeValue(0, 5);

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !target.TryGetComponent<AttributeController>(out var attController)) return;
        attController.AddAttributeValue(attributeId, stackValue);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
