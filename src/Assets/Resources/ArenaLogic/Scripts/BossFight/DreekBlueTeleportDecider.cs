/*
 * Invokes its effect at the EdgeMovement point opposite the current target, then activates an
 * optional extra effect with no target. It always succeeds with zero cooldown.
 */
using UnityEngine;

public class DreekBlueTeleportDecider : BaseSkill
{
	[SerializeField]
	private InvokeAtTargetEffect invokeAtTarget;

	[SerializeField]
	private EdgeMovement edgeMovement;

	[SerializeField]
	private EffectBase effectBase;

	private EntityController entityController;

	private void Awake()
	{
		entityController = base.gameObject.GetComponentPlugged<EntityController>();
	}

	public override bool TrySkill(out float cooldown)
	{
		invokeAtTarget.DirectInvoke(edgeMovement.GetOppositePoint(), entityController, base.gameObject);
		if (effectBase)
		{
			effectBase.Activate(null, entityController, base.gameObject);
		}
		cooldown = 0f;
		return true;
	}
}
