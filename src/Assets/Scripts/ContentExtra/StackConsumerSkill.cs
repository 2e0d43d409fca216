using UnityEngine;

// consumes stacks of a buff and executes other effects
public class StackConsumerSkill : BaseSkill
{
	[SerializeField] private bool startWithStack = false;
	[SerializeField] private string buffId = "consumeStack";
	[SerializeField] private int activationCounter = 3;
	[SerializeField] private bool resetOnConsume = true;
	[SerializeField] private Sprite countingSprite;
	[SerializeField] private bool resetAtZero;
	[SerializeField] private BaseSkill standardSkill;
	[SerializeField] private BaseSkill activeSkill;

	private EntityController entityController;
	private BuffController buffController;

	#region Monobehaviour
	private void Awake()
	{
		// get controller references
		entityController = gameObject.GetComponentPlugged<EntityController>();
		buffController = gameObject.GetComponentPlugged<BuffController>();

		// start status
		if (startWithStack) buffController.ReceiveBuff(new GenericCounterBuff(resetAtZero ? 0 : 1, buffId, countingSprite) { RemoveOnZero = !resetAtZero }, entityController);
	}
	#endregion

	#region Skill

	public override bool TrySkill(out float cooldown)
    {
		// don't start cooldown
		cooldown = 0f;

		// check stacks
		if(buffController.TryGetBuff(buffId, out BuffBase res))
        {
			GenericCounterBuff stackBuff = (GenericCounterBuff)res;

			// consume stacks
			if (stackBuff.counter >= activationCounter)
			{
				// attempt active skill
				if (activeSkill.TrySkill(out _))
				{
					// remove counters
					stackBuff.counter -= activationCounter;

					// extra counters remain
					if(stackBuff.counter >= activationCounter)
                    {
						// update counter
						stackBuff.SetValue(stackBuff.counter);
						return true;
                    }

					// Below the threshold again, so the counting sprite returns.
					stackBuff.ChangeSprite(countingSprite);

					// still have counters, don't reset
					if (stackBuff.counter > 0)
                    {
						stackBuff.SetValue(stackBuff.counter);
						return true;
                    }

					if (resetOnConsume)
					{
						// With 0 left, resetOnConsume sets the counter to 0 or 1. Otherwise the
						// counter stays 0 without SetValue.
						stackBuff.SetValue(resetAtZero ? 0 : 1);
					}

					return true;
				}

				// active failed
				return false;
			}
		}

		// not enough stacks, attack standard skill
		return standardSkill != null && standardSkill.TrySkill(out _);
	}
	#endregion
}
