/*
 * Restores rechargeValue charges to the linked limited-charge skill whenever the effect fires,
 * ignoring target and owner; with no skill assigned it does nothing.
 */
using UnityEngine;

public class LimitedChargesRechargeEffect : EffectBase
{
	[SerializeField]
	private LimitedChargesSkill limitedChargesSkill;
	[SerializeField]
	private int rechargeValue = 1;

	public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
	{
		if(limitedChargesSkill)
		{
			limitedChargesSkill.Recharge(rechargeValue);
		}
	}

	public override void LoadAttributes(AttributeController attributeController)
	{
	}
}
