/*
 * Runs one of two effect lists depending on whether a buff with a given id is present on either
 * the target or the owner. It forwards attribute loading to every effect in both lists, so each
 * branch is ready whichever one fires.
 */
using System.Collections.Generic;
using UnityEngine;

// executes other effects depending on existence of certain buff(s)
public class BuffConditionalEffect : EffectBase
{
	[SerializeField] private string buffIdNew = "";
	[SerializeField] private BuffId buffId;
	[SerializeField] private List<EffectBase> effectsConditionTrue = new List<EffectBase>();
	[SerializeField] private List<EffectBase> effectsConditionFalse = new List<EffectBase>();

	[SerializeField] private bool checkSelf = false;

	#region Monobehaviour
    private void Awake()
    {
		// When the string id is left blank, the enum value's name is used, so the string field
		// only takes over when it is filled in.
		if (buffIdNew == "") buffIdNew = buffId.ToString();
    }
	#endregion

	#region Effect Interface
	public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
	{
		// choose buffController between setting
		EntityController testEntity = checkSelf ? owner : target;
		// checkSelf makes the owner the entity that is checked; a missing entity or BuffController
		// skips both lists.
		if (!testEntity) return;

		BuffController buffController = testEntity.GetComponent<BuffController>();
		if (!buffController) return;

		// check for buff
		bool result = buffController.TryGetBuff(buffIdNew, out BuffBase _);

		// execute correct effect list
		foreach(EffectBase effect in result ? effectsConditionTrue : effectsConditionFalse)
        {
			// Every chosen effect gets the original target, even when the owner was the entity
			// checked.
			effect.Activate(target, owner, activator);
        }
	}

	public override void LoadAttributes(AttributeController attributeController)
	{
		// load attributes for both lists
		foreach(EffectBase effect in effectsConditionTrue)
        {
			effect.LoadAttributes(attributeController);
        }
		foreach (EffectBase effect in effectsConditionFalse)
		{
			effect.LoadAttributes(attributeController);
		}
	}
	#endregion
}
