/*
 * At Start, reads this entity's "KrasisMutation" attribute and appends one matching bonus to a
 * CopyOwnerAttributes list. Value 1 adds ap, 2 adds cdr, 3 adds armor, and any other value adds
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class BiomancerSetMutation : MonoBehaviour
{
    [SerializeField] private CopyOwnerAttributes krasisAttributeCopier;
    /// <summary>
    /// Order matters: mutation value n selects entry n - 1.
    /// </summary>
    [SerializeField] private List<AttKeyValue> attributesToScale = new()
    {
        new AttKeyValue
        {
            Key = "ap",
            Value = new AttributeValue(7, 0),
        },
        new AttKeyValue
        {
            Key = "cdr",
            Value = new AttributeValue(0, 75),
        },
        new AttKeyValue
        {
            Key = "armor",
            Value = new AttributeValue(3, 0),
        },
    };

    private AttributeController attributeController;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    /// <summary>
    /// CopyOwnerAttributes reads its list only in its own Awake, so an addition here has an effect
    /// only if that Awake has not yet run.
    /// </summary>
    private void Start()
    {
        var mutationIndex = attributeController.GetAttribute("KrasisMutation").Value;

        switch (mutationIndex)
        {
            case 1:
                krasisAttributeCopier.AttributesToScale.Add(attributesToScale[0]);
                break;
            case 2:
                krasisAttributeCopier.AttributesToScale.Add(attributesToScale[1]);
                break;
            case 3:
                krasisAttributeCopier.AttributesToScale.Add(attributesToScale[2]);
                break;
        }
    }
}
