/*
 * Keeps the BlockEffect quantity equal to the armor attribute rounded down. It is set once in
 * Start and again on every "armor" attribute change, so an armor of 7.9 gives 7 blocks.
 */
using UnityEngine;

public class KnightBlockModifier : MonoBehaviour
{
    private BlockEffect blockEffect;
    private AttributeController attributeController;

    private void Awake()
    {
        blockEffect = gameObject.GetComponentPlugged<BlockEffect>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start()
    {
        UpdateValue();
        attributeController.OnAttributeChange += attKey =>
        {
            // Changes to other attribute keys are ignored.
            if ("armor" == attKey)
                UpdateValue();
        };
    }

    private void UpdateValue()
    {
        AttributeValue attValue = attributeController.GetAttribute("armor");
        blockEffect.SetQuantity(Mathf.FloorToInt(attValue.Value));
    }
}
