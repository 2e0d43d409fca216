/*
 * Re-anchors an EdgeMovement to its nearest path point; it ignores its arguments and loads no
 * attributes.
 */
using UnityEngine;

public class DreekBossBlueResetMovement : EffectBase
{
	[SerializeField]
	private EdgeMovement edgeMovement;

	public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
	{
		if (edgeMovement)
		{
			edgeMovement.ResetMovement();
		}
	}

	public override void LoadAttributes(AttributeController attributeController)
	{
	}
}
