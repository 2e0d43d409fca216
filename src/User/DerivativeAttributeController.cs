/*
 * Mirrors the owner's attributes scaled by factor. Values are recomputed from the owner on every
 * call rather than stored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DerivativeAttributeController : AttributeController
{
    [SerializeField] private float factor = 0.5f;

    public override List<AttKeyValue> GetStartingKeyValues()
    {
        // Example: an owner starting value of 10 with factor 0.5 becomes 5.
        return new List<AttKeyValue>(ownerAttributeController.GetStartingKeyValues()).Select(i => new AttKeyValue
        {
            Key = i.Key,
            Value = i.Value * factor
        }).ToList();
    }

    public override Dictionary<string, AttributeValue> GetAttributeValues()
    {
        Dictionary<string, AttributeValue> dictionary = new Dictionary<string, AttributeValue>(ownerAttributeController.GetAttributeValues());
        // The keys are copied into a list so the dictionary can be written during the loop.
        foreach (var item in new List<string>(dictionary.Keys))
        {
            var value = new AttributeValue(dictionary[item]);
            // Only one part is scaled: Flat if it is nonzero, otherwise Mult. Example: Flat 0 and
            // Mult 1.2 with factor 0.5 give Mult 0.6.
            if (value.Flat != 0) value.Flat *= factor;
            else value.Mult *= factor;
            dictionary[item] = value;
        }
        return dictionary;
    }

    public override AttributeValue GetAttribute(string attributeKey)
    {
        // Copying first leaves the owner's value unchanged.
        var ownerValue = new AttributeValue(ownerAttributeController.GetAttribute(attributeKey));
        if (ownerValue.Flat != 0) ownerValue.Flat *= factor;
        else ownerValue.Mult *= factor;
        return ownerValue;
    }
}
