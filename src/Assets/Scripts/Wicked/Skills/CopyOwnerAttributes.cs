/*
 * In Awake, copies each listed attribute from the owner onto this entity, as the owner's value
 * plus that entry's bonus. With no owner, nothing changes. Other components may append to the list
 * before this Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CopyOwnerAttributes : MonoBehaviour
{
    /// <summary>
    /// "hp" adds AttributeValue(20, 0) on top of the owner's hp.
    /// </summary>
    public List<AttKeyValue> AttributesToScale = new()
    {
        new AttKeyValue
        {
            Key = "KrasisMutation",
        },
        new AttKeyValue
        {
            Key = "hp",
            Value = new AttributeValue(20, 0)
        },
    };

    private void Awake()
    {
        var entityController = gameObject.GetComponentPlugged<EntityController>();
        var owner = entityController.GetOwner();

        if (!owner)
        {
            return;
        }

        var srcAttribute = owner.GetComponent<AttributeController>();
        var destAttribute = entityController.GetComponent<AttributeController>();

        foreach (var scaleAttribute in AttributesToScale)
        {
            // Overwrites this entity's value rather than adding to it.
            destAttribute.SetAttribute(scaleAttribute.Key, scaleAttribute.Value + srcAttribute.GetAttribute(scaleAttribute.Key));
        }
    }
}
