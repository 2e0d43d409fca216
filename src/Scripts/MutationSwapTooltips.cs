/*
 * Rebuilds a tooltip column's preset list to match the KrasisMutation attribute and the current
 * combat zone. It runs at Start, on changes of that key and on zone changes, clearing the list
 * each time and refilling it from the mutation's presets plus one zone preset.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationSwapTooltips : MonoBehaviour
{
	[SerializeField]
	private AttributeController attributeController;
	[SerializeField]
	private TooltipColumnSetup tooltipColumnSetup;

	[SerializeField]
	private List<TooltipPreset> tooltipZoneMutations = new List<TooltipPreset>();

	[SerializeField]
	private List<TooltipPreset> tooltipDefault = new List<TooltipPreset>();
	[SerializeField]
	private List<TooltipPreset> tooltipPoison = new List<TooltipPreset>();
	[SerializeField]
	private List<TooltipPreset> tooltipMother = new List<TooltipPreset>();
	[SerializeField]
	private List<TooltipPreset> tooltipFrog = new List<TooltipPreset>();

	private void Start()
	{
		OnMutationChange("KrasisMutation");
	}

	private void OnEnable()
	{
		attributeController.OnAttributeChange += OnMutationChange;
		if (ZonesManager.Instance)
		{
			// The zone event carries no key, so it goes through the overload that forwards
			// KrasisMutation; it is only hooked if ZonesManager exists at enable time.
			ZonesManager.Instance.OnCurrentZoneChange += OnMutationChange;
		}
	}

	private void OnDisable()
	{
		attributeController.OnAttributeChange -= OnMutationChange;
		if (ZonesManager.Instance)
		{
			ZonesManager.Instance.OnCurrentZoneChange -= OnMutationChange;
		}
	}

	private void OnMutationChange()
	{
		OnMutationChange("KrasisMutation");
	}

	private void OnMutationChange(string attKey)
	{
		if(attKey != "KrasisMutation")
		{
			return;
		}

		tooltipColumnSetup.Presets.Clear();

		// Mutation values outside 0 to 3 leave the list empty at this point.
		switch ((int)attributeController.GetAttribute("KrasisMutation").Value)
		{
			case 0:
				tooltipColumnSetup.Presets.AddRange(tooltipDefault);
				break;
			case 1:
				tooltipColumnSetup.Presets.AddRange(tooltipPoison);
				break;
			case 2:
				tooltipColumnSetup.Presets.AddRange(tooltipMother);
				break;
			case 3:
				tooltipColumnSetup.Presets.AddRange(tooltipFrog);
				break;
		}

		if(!CombatManager.Instance)
		{
			return;
		}
		// The zone preset goes second, at index 1, so the mutation list must already hold at least
		// one preset; Forest to Dreek map to zone entries 0 to 4.
		switch (CombatManager.Instance.Zone.zoneId)
		{
			case ZoneId.Forest:
				tooltipColumnSetup.Presets.Insert(1, tooltipZoneMutations.SafeIndex(0));
				break;
			case ZoneId.Frost:
				tooltipColumnSetup.Presets.Insert(1, tooltipZoneMutations.SafeIndex(1));
				break;
			case ZoneId.Deep:
				tooltipColumnSetup.Presets.Insert(1, tooltipZoneMutations.SafeIndex(2));
				break;
			case ZoneId.Koiland:
				tooltipColumnSetup.Presets.Insert(1, tooltipZoneMutations.SafeIndex(3));
				break;
			case ZoneId.Dreek:
				tooltipColumnSetup.Presets.Insert(1, tooltipZoneMutations.SafeIndex(4));
				break;
		}
	}
}
