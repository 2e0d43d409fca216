/*
 * Adds stacks to a counter buff on the owner each time it activates, creating the buff and running
 * the first-stack effects on first use. Later hits raise the counter until it reaches the target
 * count, running gain effects below activationCounter and max effects at or above it. With a
 * positive maxCounter the counter keeps climbing to maxCounter; otherwise it is cleared once it
 * reaches activationCounter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StackIncreaserEffect : EffectBase
{
	[SerializeField] private string buffId = "consumeStack";
	[SerializeField] private bool canHitZero = false;
	[SerializeField] private int stacksIncreased = 1;
	[SerializeField] private int activationCounter = 3;
	[SerializeField] private int maxCounter = -1;
	[SerializeField] private Sprite countingSprite;
	[SerializeField] private Sprite activeSprite;
	[SerializeField] private List<EffectBase> stacksFirst = new List<EffectBase>();
	[SerializeField] private List<EffectBase> stacksGain = new List<EffectBase>();
	[SerializeField] private List<EffectBase> stacksMax = new List<EffectBase>();

	private int targetCount = 0;
	private bool isMultCharge = false;

	#region Monobehaviour
	private void Awake()
	{
		// Example: maxCounter -1 gives a target of activationCounter (3), while maxCounter 5 gives
		// a target of 5.
		isMultCharge = maxCounter > 0;
		targetCount = (isMultCharge ? maxCounter : activationCounter);
	}
	#endregion

	#region Effect

	public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
		// Stacks live on the owner; the target is never used.
		if (!owner) return;

		BuffController ownerBuffController = owner.GetComponent<BuffController>();

		// check if existing
		if (ownerBuffController.TryGetBuff(buffId, out BuffBase res))
		{
			// add stacks
			GenericCounterBuff stackBuff = (GenericCounterBuff)res;
			Stack(stackBuff);
		}
		// does not exist
		else
		{
			// initial stacks
			GenericCounterBuff newStackBuff = new GenericCounterBuff(canHitZero ? 0 : 1, buffId, countingSprite)
			{
				counter = stacksIncreased,
				RemoveOnZero = !canHitZero,
				maxCounter = maxCounter
			};
			// A new buff starts with its counter at stacksIncreased, and this activation runs no
			// gain or max effects.
			ownerBuffController.ReceiveBuff(newStackBuff, owner);

			// execute first stack effects
			stacksFirst.ForEach(x =>
			{
				// Sub-effects here and below get null target and owner.
				x.Activate(null, null);
			});
		}
    }

	// does nothing on buff re-apply
    public override void LoadAttributes(AttributeController attributeController)
    {
    }
	#endregion

	#region Stacks
	private void Stack(GenericCounterBuff counterBuff)
    {
		// don't do anything, return
        if (counterBuff.counter >= targetCount) return;

		// add stacks
		counterBuff.AddValue(stacksIncreased);

		// standard stack activation
		if (counterBuff.counter < activationCounter)
        {
			// execute stack gain effects
			stacksGain.ForEach(x =>
			{
				x.Activate(null, null);
			});
		}
		else
        {
			// execute stack max effects
			stacksMax.ForEach(x =>
			{
				// Example: with activationCounter 3 and no maxCounter, going from 2 to 3 runs
				// these effects and then clears the counter.
				x.Activate(null, null);
			});

			// update sprite
			if (activeSprite) counterBuff.ChangeSprite(activeSprite);

			// mult charges
			if (!isMultCharge) counterBuff.ClearCounter();
		}
    }
	#endregion
}
