/*
 * Makes a mutation's stats follow its parent: for each hereditary key the own value becomes its
 * bonus plus the parent's attribute plus the party-wide item value. It recomputes at Start, when
 * the parent changes a hereditary key, and when party attributes change. When the parent carries a
 * TooltipAttributeOperator, this object joins its tooltip children and the party subscription
 * waits for EnterParty.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationAttributeOperator : MonoBehaviour, IEnterParty
{
	[SerializeField]
	public List<AttKeyValue> hereditaryAttributes = new List<AttKeyValue>()
	{
		new AttKeyValue()
		{
			Key = "hp",
			Value = new AttributeValue(10f)
		},
	};

	[SerializeField]
    private AttributeController parentAttributeController;
    private AttributeController attributeController;

    private void Awake()
    {
	    // Without a serialized parent, the attribute controller handed to the mutation picker
	    // serves as the parent.
	    if(!parentAttributeController)
	    {
		    var selectionController = gameObject.GetComponentPlugged<MutationSelectionController>();
		    parentAttributeController = selectionController.AttributeController;
	    }

	    if(parentAttributeController && parentAttributeController.TryGetComponent(out TooltipAttributeOperator tooltipAttributeOperator))
	    {
		    tooltipAttributeOperator.tooltipChildren.Add(this);
	    }
	    else
	    {
		    EnterParty();
	    }

	    attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start()
    {
	    parentAttributeController.OnAttributeChange += OwnerAttributeChange;

	    OverrideOwner();
    }

    private void OnDestroy()
    {
	    ItemManager.Instance.OnPartyAttributeChange -= OnPartyAttributeChange;
	    parentAttributeController.OnAttributeChange -= OwnerAttributeChange;
    }

    private void OnPartyAttributeChange(string key, AttributeValue value, bool removing)
    {
	    // The party delta goes into this controller first, then hereditary keys are recomputed
	    // from their sources.
	    if (removing)
	    {
		    attributeController.RemoveAttributeValue(key, value);
	    }
	    else
	    {
		    attributeController.AddAttributeValue(key, value);
	    }

	    OverrideOwner();
    }

    public void OverrideOwner()
    {
	    foreach (var hereditaryAttribute in hereditaryAttributes)
	    {
		    var newValue = parentAttributeController.GetAttribute(hereditaryAttribute.Key);
		    newValue += ItemManager.Instance.GetPartyAttributeValue(hereditaryAttribute.Key);
		    // With parent hp 50, party hp 5 and bonus 10, hp is set to 65.
		    attributeController.SetAttribute(hereditaryAttribute.Key, hereditaryAttribute.Value + newValue);
	    }
    }

    private void OwnerAttributeChange(string attKey)
    {
	    if(hereditaryAttributes.Find(x => x.Key == attKey) == null)
	    {
		    return;
	    }

	    OverrideOwner();
    }

    public void EnterParty(bool isLoad = false)
    {
	    ItemManager.Instance.OnPartyAttributeChange += OnPartyAttributeChange;
    }
}
