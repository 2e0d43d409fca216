/*
 * Moves the target to the owner's position, clamped to the screen; it does nothing unless both are
 * present.
 */
using UnityEngine;

public class TeleportEntityToSelf : EffectBase
{
	public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
	{
		if (!target || !owner)
		{
			return;
		}
		target.transform.position = CombatSpawner.Instance.ClampToScreen(owner.transform.position);
	}

	public override void LoadAttributes(AttributeController attributeController)
	{
	}
}
