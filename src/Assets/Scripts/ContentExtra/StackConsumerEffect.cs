using System.Collections.Generic;
using UnityEngine;

// consumes stacks of a buff and executes other effects
public class StackConsumerEffect : EffectBase
{
	[SerializeField] private bool consumeOnLoad = false;
	[SerializeField] private string buffId = "consumeStack";
	[SerializeField] private bool resetOnConsume = true;
	[SerializeField] private int activationCounter = 3;
	[SerializeField] private Sprite countingSprite;
	[SerializeField] private List<EffectBase> standardEffects;
	[SerializeField] private List<EffectBase> activeEffects;

	private BuffController buffController = null;
	private bool active = false;

    private void Awake()
    {
		buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
		if (!target) return;
		// Without consumeOnLoad, the owner is needed to find the stacks.
		if (!consumeOnLoad && !owner) return;

		// only check stacks if not consumed on load
		if (!consumeOnLoad)
		{
			BuffController ownerBuffController = owner.GetComponent<BuffController>();
			// Stacks are checked and spent on every activation in this mode.
			active = ConsumeStacks(ownerBuffController);
		}

		// execute effects
		(active ? activeEffects : standardEffects).ForEach(x =>
		{
			x.Activate(target, owner, activator);
		});
    }

	// check stacks on load attributes, wind up hits
    public override void LoadAttributes(AttributeController attributeController)
    {
		standardEffects.ForEach(x =>
		{
			x.LoadAttributes(attributeController);
		});

		activeEffects.ForEach(x =>
		{
			x.LoadAttributes(attributeController);
		});

		// With consumeOnLoad, this result is reused by every activation until the next
		// LoadAttributes.
		if (!consumeOnLoad) return;

		// check if already enough stacks, activate windup if so, consume stacks
		BuffController buffController = attributeController.GetComponent<BuffController>();
		active = ConsumeStacks(buffController);

	}

	// returns true if successfully consumed
	private bool ConsumeStacks(BuffController buffController)
	{
		if (buffController.TryGetBuff(buffId, out BuffBase res))
		{
			GenericCounterBuff stackBuff = (GenericCounterBuff)res;

			// consume stacks
			if (stackBuff.counter == activationCounter)
			{
				stackBuff.ChangeSprite(countingSprite);
				// resetOnConsume leaves 1 stack, otherwise 0.
				stackBuff.SetValue(resetOnConsume ? 1 : 0);
				return true;
			}
		}

		return false;
	}

}
