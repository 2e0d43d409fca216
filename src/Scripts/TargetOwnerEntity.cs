/*
 * A zero-cooldown skill that applies its effects to the owner of its entity, passing its own
 * entity as effect owner and its game object as activator.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetOwnerEntity : BaseSkill
{
	[SerializeField]
	private List<EffectBase> effects;

	private AttributeController attributeController;
	private EntityController entity;

	private void Awake()
	{
		entity = gameObject.GetComponentPlugged<EntityController>();
		attributeController = gameObject.GetComponentPlugged<AttributeController>();
	}

	public override bool TrySkill(out float cooldown)
	{
		cooldown = 0;
		var owner = entity.GetOwner();
		if(!owner)
		{
			return false;
		}

		foreach (var e in effects)
		{
			// Attributes are reloaded before each activation so effects use the controller's
			// current values.
			e.LoadAttributes(attributeController);
			e.Activate(owner, entity, gameObject);
		}

		OnSkillActivated?.Invoke();
		return true;
	}
}
