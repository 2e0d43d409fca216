/*
 * Effect that gives its target a StackingAttributeBuff built from the serialized settings; targets
 * that are null or have no BuffController are skipped. Each activation sends a fresh instance, and
 * LoadAttributes is empty, so the caster's attributes do not change the buff.
 */
using Newtonsoft.Json;
using UnityEngine;

public class StackingAttributeEffect : EffectBase
{
	[SerializeField]
	private string buffId = "StackingDamage";

	[SerializeField]
	private string attributeId = "dmg";

	[SerializeField]
	private AttributeValue stackValue = new AttributeValue(0f, 5f);

	[SerializeField]
	private int maxStack = 25;

	[SerializeField]
	private float duration = -1f;

	[SerializeField]
	private float stackLossDelay = -1f;

	[SerializeField]
	private bool refreshTimer = true;

	[SerializeField]
	private Sprite buffIcon;

	public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
	{
		if (target && target.TryGetComponent<BuffController>(out var component))
		{
			StackingAttributeBuff buff = new StackingAttributeBuff
			{
				Id = buffId,
				AttributeKey = attributeId,
				Duration = duration,
				Sprite = buffIcon,
				MaxStacks = maxStack,
				ValueStack = stackValue,
				RefreshTimer = refreshTimer,
				StackLossDelay = stackLossDelay
			};
			component.ReceiveBuff(buff, owner);
		}
	}

	public override void LoadAttributes(AttributeController attributeController)
	{
	}
}
