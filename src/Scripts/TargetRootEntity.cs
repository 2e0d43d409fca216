/*
 * A zero-cooldown skill that applies its effects to the entity on the hierarchy root, with this
 * object's entity as owner and this game object as activator.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetRootEntity : BaseSkill
{
	[SerializeField]
	private List<EffectBase> effects;

	private AttributeController attributeController;
	private EntityController ownerEntity;
	private EntityController targetEntity;

	private void Awake()
	{
		// Only the root object itself is searched, once in Awake; if it holds no EntityController,
		// TrySkill returns false on every call.
		targetEntity = transform.root.GetComponent<EntityController>();
		ownerEntity = gameObject.GetComponentPlugged<EntityController>();
		attributeController = gameObject.GetComponentPlugged<AttributeController>();
	}

	public override bool TrySkill(out float cooldown)
	{
		cooldown = 0;
		if(!targetEntity)
		{
			return false;
		}

		foreach (var effect in effects)
		{
			effect.LoadAttributes(attributeController);
			effect.Activate(targetEntity, ownerEntity, gameObject);
		}

		OnSkillActivated?.Invoke();
		return true;
	}
}
