/*
 * Sets one serialized attribute key on the target's AttributeController to a fixed serialized
 * value, and returns without effect when the target or that component is missing.
 */
using UnityEngine;

public class SetAtributeEffect : EffectBase
{
    [SerializeField]
    private string attKey = "hp";
    [SerializeField]
    private AttributeValue attValue = new AttributeValue(5);

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // Unity's overloaded bool check also treats a destroyed object as absent, not only a null
        // reference.
        if (!target)
        {
            return;
        }

        var attributeController = target.GetComponent<AttributeController>();
        if (!attributeController)
        {
            return;
        }

        attributeController.SetAttribute(attKey, attValue);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
