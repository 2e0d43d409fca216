/*
 * Chooses between two effect lists by reading, without changing, a stack buff's counter; the
 * active list runs when the counter is at least activationCounter. The check runs either on each
 * activation against the owner's buffs, or once in LoadAttributes against the buffs on the
 * attribute controller's object, with that result reused until the next load.
 */
using System.Collections.Generic;
using UnityEngine;

public class StackReaderEffect : EffectBase
{
	[SerializeField] private string buffId = "consumeStack";
	[SerializeField] private int activationCounter = 3;
	[SerializeField] private bool checkOnLoad = false;
	[SerializeField] private List<EffectBase> standardEffects;
	[SerializeField] private List<EffectBase> activeEffects;

	private BuffController buffController = null;
	/// <summary>
	/// Keeps the last check result, which in checkOnLoad mode carries across activations.
	/// </summary>
	private bool active = false;

    private void Awake()
    {
		buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
		if (!target) return;
		// An owner is only needed when stacks are checked on each activation.
		if (!checkOnLoad && !owner) return;

		// only check stacks if not checked on load
		if (!checkOnLoad)
        {
			BuffController ownerBuffController = owner.GetComponent<BuffController>();
			active = CheckStacks(ownerBuffController);
        }

		// execute effects
		foreach(EffectBase effect in active ? activeEffects : standardEffects)
        {
			effect.Activate(target, owner, activator);
        }
    }

	// check stacks on load attributes, wind up hits
    public override void LoadAttributes(AttributeController attributeController)
    {
		foreach (EffectBase effect in standardEffects)
		{
			effect.LoadAttributes(attributeController);
		}
		foreach (EffectBase effect in activeEffects)
		{
			effect.LoadAttributes(attributeController);
		}

		if (!checkOnLoad) return;

		// check if already enough stacks
		BuffController buffController = attributeController.GetComponent<BuffController>();
		active = CheckStacks(buffController);

	}

	// returns true if has enough stacks
	private bool CheckStacks(BuffController buffController)
	{
		// A missing buff counts as too few stacks; e.g. counter 4 with activationCounter 3 returns
		// true.
		if (buffController.TryGetBuff(buffId, out BuffBase res))
		{
			GenericCounterBuff stackBuff = (GenericCounterBuff)res;

			// read stacks
			if (stackBuff.counter >= activationCounter)
			{
				return true;
			}
		}

		return false;
	}
}
