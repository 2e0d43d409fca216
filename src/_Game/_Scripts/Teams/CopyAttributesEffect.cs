/*
 * Copies attributes from the controller captured by LoadAttributes onto the target's
 * AttributeController, scaled by copyScale; until LoadAttributes has run, Activate does nothing.
 */
using UnityEngine;

public class CopyAttributesEffect : EffectBase
{
    [SerializeField] private bool preserveMult = false;
    [SerializeField] private float copyScale = 1f;
    private AttributeController attributeControllerRef;
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (target == null || attributeControllerRef == null)
        {
            return;
        }
        AttributeController targetAtt = target.GetComponent<AttributeController>();
        if (targetAtt == null) return;
        if (!preserveMult)
        {
            targetAtt.CloneAttributes(attributeControllerRef, copyScale);
            return;
        }
        CopyStuff(targetAtt);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        attributeControllerRef = attributeController;
    }

    private void CopyStuff(AttributeController targetAtt)
    {
        foreach (var kv in attributeControllerRef.GetAttributeValues())
        {
            var oldValue = new AttributeValue(kv.Value);
            // Only one part is scaled: a non-zero Flat, otherwise Mult. With copyScale 0.5, Flat
            // 10 becomes 5 and Mult stays; Flat 0 with Mult 2 becomes Mult 1.
            if (oldValue.Flat != 0f)
            {
                oldValue.Flat *= copyScale;
            } else
            {
                oldValue.Mult *= copyScale;
            }
            targetAtt.SetAttribute(kv.Key, oldValue);
        }
        // The level is copied unscaled.
        targetAtt.SetLevel(attributeControllerRef.GetLevel());
    }
}
