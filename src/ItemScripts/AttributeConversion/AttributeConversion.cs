/*
 * Moves an attribute's whole value into another attribute. Each time the source key changes on the
 * attached AttributeController, its current value is removed and a converted copy is added to the
 * target key. The Flat and Mult parts are each scaled by their own rate, and the two flags can
 * send either part to the other side. Awake runs one conversion for values present before OnEnable
 * attaches the listener.
 */
using UnityEngine;

public class AttributeConversion : MonoBehaviour
{
    [SerializeField] private string fromAttributeName = "armor";
    [SerializeField] private string toAttributeName = "dmg";

    [SerializeField] private float flatConversionRate = 1f;

    [SerializeField] private float multConversionRate = 1f;

    [SerializeField] private bool flatToMult;
    [SerializeField] private bool multToFlat;


    private AttributeController attributeController;
    /// <summary>
    /// Set during a conversion, so that change events raised by the Remove and Add calls inside it
    /// are ignored instead of starting a second conversion.
    /// </summary>
    private bool internalWork = false;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        OnArmorChanged(fromAttributeName);
    }

    private void OnEnable()
    {
        attributeController.OnAttributeChange += OnArmorChanged;
    }

    private void OnDisable()
    {
        attributeController.OnAttributeChange -= OnArmorChanged;
    }

    private void OnArmorChanged(string attributeKey)
    {
        if (attributeKey != fromAttributeName || internalWork)
            return;
        internalWork = true;
        AttributeValue fromAttributeValue = attributeController.GetAttribute(fromAttributeName);
        attributeController.RemoveAttributeValue(fromAttributeName, fromAttributeValue);
        // Example: source Flat 10 and Mult 0.2, with flatToMult on and flatConversionRate 0.05,
        // gives the target Mult 0.5 + 0.2 = 0.7 and Flat 0.
        AttributeValue toAttributeValue = new();
        if (flatToMult)
        {
            toAttributeValue.Mult += (fromAttributeValue.Flat * flatConversionRate);
        }
        else
        {
            toAttributeValue.Flat += (fromAttributeValue.Flat * flatConversionRate);
        }

        if (multToFlat)
        {
            toAttributeValue.Flat += (fromAttributeValue.Mult * multConversionRate);
        }
        else
        {
            toAttributeValue.Mult += (fromAttributeValue.Mult * multConversionRate);
        }
        attributeController.AddAttributeValue(toAttributeName, toAttributeValue);
        internalWork = false;
    }
}
