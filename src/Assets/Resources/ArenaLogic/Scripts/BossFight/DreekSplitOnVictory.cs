/*
 * Picks one of three effect lists from the two recorded scores and activates every effect in it
 * with the same arguments. LoadAttributes forwards to all three lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class DreekSplitOnVictory : EffectBase
{
	[SerializeField]
	private List<EffectBase> redVictory = new List<EffectBase>();

	[SerializeField]
	private List<EffectBase> blueVictory = new List<EffectBase>();

	[SerializeField]
	private List<EffectBase> draw = new List<EffectBase>();

	public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
	{
		(int, int) scoreResult = DreekProgressController.ScoreResult;
		int item = scoreResult.Item1;
		int item2 = scoreResult.Item2;
		// Each score value of 1 adds to the red tally, 2 adds to the blue tally, and any other
		// value adds to neither.
		int num = 0;
		int num2 = 0;
		if (item == 1)
		{
			num2++;
		}
		else if (item == 2)
		{
			num++;
		}
		if (item2 == 1)
		{
			num2++;
		}
		else if (item2 == 2)
		{
			num++;
		}
		// A positive difference runs redVictory, zero runs draw, and a negative difference runs
		// blueVictory. For example, scores (1, 2) give 1 - 1 = 0, which is a draw.
		int num3 = num2 - num;
		if (num3 <= 0)
		{
			if (num3 == 0)
			{
				draw.ForEach(delegate(EffectBase x)
				{
					x.Activate(target, owner, activator);
				});
				return;
			}
		}
		else
		{
			redVictory.ForEach(delegate(EffectBase x)
			{
				x.Activate(target, owner, activator);
			});
			return;
		}
		blueVictory.ForEach(delegate(EffectBase x)
		{
			x.Activate(target, owner, activator);
		});
	}

	public override void LoadAttributes(AttributeController attributeController)
	{
		redVictory.ForEach(delegate(EffectBase x)
		{
			x.LoadAttributes(attributeController);
		});
		blueVictory.ForEach(delegate(EffectBase x)
		{
			x.LoadAttributes(attributeController);
		});
		draw.ForEach(delegate(EffectBase x)
		{
			x.LoadAttributes(attributeController);
		});
	}
}
