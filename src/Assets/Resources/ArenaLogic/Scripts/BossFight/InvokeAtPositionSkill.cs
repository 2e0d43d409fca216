/*
 * Loads attributes into its effect and invokes it at a fixed point, offset by this object's
 * position when relativePosition is set; for example, (0, 2) from (3, 1) gives (3, 3). It always
 * succeeds with zero cooldown.
 */
using UnityEngine;

public class InvokeAtPositionSkill : BaseSkill
{
	[SerializeField]
	private Vector2 invokePosition;

	[SerializeField]
	private bool relativePosition;

	[SerializeField]
	private InvokeAtTargetEffect invokeAtTarget;

	private EntityController entityController;

	private AttributeController attributeController;

	private void Awake()
	{
		entityController = base.gameObject.GetComponentPlugged<EntityController>();
		attributeController = base.gameObject.GetComponentPlugged<AttributeController>();
	}

	public override bool TrySkill(out float cooldown)
	{
		invokeAtTarget.LoadAttributes(attributeController);
		invokeAtTarget.DirectInvoke(invokePosition + (relativePosition ? ((Vector2)base.transform.position) : Vector2.zero), entityController, base.gameObject);
		cooldown = 0f;
		return true;
	}
}
