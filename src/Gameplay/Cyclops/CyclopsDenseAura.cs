/*
 * An aura effect that adds a share of this entity's "cyclopAuraInt" attribute to the "ap" of each
 * entity it activates on, once per entity. loadedValue holds the current source value. When that
 * attribute changes, UpdateValue swaps every affected entity's bonus from the old value to the new
 * one, and on death the bonus is recomputed from a fresh AttributeValue. The events are hooked
 * only while the component is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility;

public class CyclopsDenseAura : EffectBase
{
	private AttributeController myAttributeController;
	private AttributeValue loadedValue;
	private List<EntityController> alreadyAffected = new List<EntityController>();
	private Health health;

	/// <summary>
	/// A percentage: a source value of 40 gives 40 * 25 / 100 = 10 ap.
	/// </summary>
	private float scale = 25;

	private void Awake()
	{
		myAttributeController = gameObject.GetComponentPlugged<AttributeController>();
		health = gameObject.GetComponentPlugged<Health>();
	}

	private void OnEnable()
	{
		myAttributeController.OnAttributeChange += OnAttributeChange;
		health.OnDiedEvent += OnDiedEvent;
	}

	private void OnDisable()
	{
		myAttributeController.OnAttributeChange -= OnAttributeChange;
		health.OnDiedEvent -= OnDiedEvent;
	}

	public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
	{
		// Repeated activations on the same entity add nothing more.
		if (!target || alreadyAffected.Contains(target))
			return;

		alreadyAffected.Add(target);
		if (target.TryGetComponent(out AttributeController attributeController))
		{
			attributeController.AddAttributeValue("ap", new AttributeValue(loadedValue.Value * scale / 100, 0));
		}
	}

	public override void LoadAttributes(AttributeController attributeController) {}

	private void OnAttributeChange(string attributeKey)
	{
		if (attributeKey != "cyclopAuraInt")
			return;

		UpdateValue(myAttributeController.GetAttribute("cyclopAuraInt"));
	}

	private void OnDiedEvent(Health health)
	{
		UpdateValue(new AttributeValue());
	}

	private void UpdateValue(AttributeValue newValue)
	{
		// Destroyed entities compare equal to null in Unity and are dropped before the loop.
		alreadyAffected = alreadyAffected.Where(x => x != null).ToList();

		foreach (var entityController in alreadyAffected)
		{
			if (entityController.TryGetComponent(out AttributeController attributeController))
			{
				// This removes exactly what was added from the old loadedValue, which is why
				// loadedValue is only overwritten after the loop.
				attributeController.RemoveAttributeValue("ap", new AttributeValue(loadedValue.Value * scale / 100, 0));
				attributeController.AddAttributeValue("ap", new AttributeValue(newValue.Value * scale / 100, 0));
			}
		}
		loadedValue = newValue;
	}
}
