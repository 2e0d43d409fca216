/*
 * Runs one child effect per activation in rotation, cycling through the first comboAfter entries,
 * while attribute loading reaches every child in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComboEffect : EffectBase
{
	[SerializeField]
	private int comboAfter = 2;
	[SerializeField]
	private List<EffectBase> effects = new List<EffectBase>();
	private int counter;

	public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
	{
		effects[counter].Activate(target, owner, activator);
		// With comboAfter 2 the calls go effects[0], effects[1], effects[0], and so on.
		counter++;
		if(counter >= comboAfter)
		{
			counter = 0;
		}
	}

	public override void LoadAttributes(AttributeController attributeController)
	{
		foreach (var item in effects)
		{
			item.LoadAttributes(attributeController);
		}
	}
}
