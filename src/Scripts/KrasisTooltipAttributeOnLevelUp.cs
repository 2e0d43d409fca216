/*
 * On every level change of the linked hero, adds 10 to each mutation operator's hereditary hp
 * bonus and reapplies it, and adds 2 ad to each listed Krasis attribute controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class KrasisTooltipAttributeOnLevelUp : MonoBehaviour
{
	[SerializeField]
	private List<MutationAttributeOperator> mutationAttributes = new List<MutationAttributeOperator>();
	[SerializeField]
	private List<AttributeController> krasisAttributes = new List<AttributeController>();
	[SerializeField]
	private HeroDataRework heroDataRework;

	private void OnEnable()
	{
		heroDataRework.OnLevelChange += OnOwnerLevelUp;
	}

	private void OnDisable()
	{
		heroDataRework.OnLevelChange -= OnOwnerLevelUp;
	}

	private void OnOwnerLevelUp(int newLevel)
	{
		// Bonuses stack per event: two level changes raise the default hp bonus of 10 to 30.
		mutationAttributes.ForEach(x =>
		{
			x.hereditaryAttributes.Find(y => y.Key == "hp").Value += new AttributeValue(10f);
			x.OverrideOwner();
		});
		krasisAttributes.ForEach(x =>
		{
			x.AddAttributeValue("ad", new AttributeValue(2f));
		});
	}
}
