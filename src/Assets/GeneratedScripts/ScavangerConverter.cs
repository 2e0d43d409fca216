/*
 * Converts scavenge stacks into attack stats for its entity. Whenever the scavenge attribute
 * changes and holds at least conversionRate, that many stacks are spent for a gain of ad and ap,
 * and a counter buff shows the rest. When a same-team hero dies, a percentage of its ad and ap is
 * added here. On the first combat end, the stack count and the gains are written to the saved
 * AttributeController when one exists.
 */
using System;
using UnityEngine;

public class ScavangerConverter : MonoBehaviour
{
	[SerializeField]
	private string scavangeKey = "scavangeStack";

	[SerializeField]
	private float conversionRate = 5f;

	[SerializeField]
	private float statStealConversion = 25f;

	[SerializeField]
	private AttributeValue gainedAttValue = new AttributeValue(0.1f, 0f);

	[SerializeField]
	private Sprite buffSprite;

	private EntityController entityController;

	private AttributeController attributeController;

	/// <summary>
	/// Stays null when the hero cannot save data; the null-conditional calls in SaveStats then skip
	/// the writes.
	/// </summary>
	private AttributeController attributeSaveData;

	private Health health;

	private BuffController buffController;

	private HeroDataRef heroDataRef;

	private GenericCounterBuff counterRef;

	/// <summary>
	/// Conversions done so far, replayed onto the save data in SaveStats.
	/// </summary>
	private int triggersThisRound;

	/// <summary>
	/// Set by the first SaveStats call and reset by none of the code here, so saving happens once
	/// per component.
	/// </summary>
	private bool oneTriggerFlag;

	private void Awake()
	{
		entityController = base.gameObject.GetComponentPlugged<EntityController>();
		// Only one converter acts per entity: a second one removes itself, and the first marks the
		// entity with the scavenger tag.
		if (entityController.IsOfTag("scavenger"))
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		entityController.Tags.Add("scavenger");
		attributeController = base.gameObject.GetComponentPlugged<AttributeController>();
		buffController = base.gameObject.GetComponentPlugged<BuffController>();
		heroDataRef = base.gameObject.GetComponentPlugged<HeroDataRef>();
		health = base.gameObject.GetComponentPlugged<Health>();
		if (heroDataRef.CanSaveData)
		{
			attributeSaveData = heroDataRef.HeroData.GetComponent<AttributeController>();
		}
	}

	private void Start()
	{
		AttributeValue attribute = attributeController.GetAttribute(scavangeKey);
		// The counter starts at the integer part of the current stack; for example, 7.6 shows 7.
		counterRef = new GenericCounterBuff((int)attribute.Flat, scavangeKey, buffSprite)
		{
			RemoveOnZero = false
		};
		buffController.ReceiveBuff(counterRef, null);
	}

	private void OnEnable()
	{
		DeathTriggerManager.Instance.OnEntityDie += AbsorbStats;
		CombatSpawner.Instance.OnCombatEnd += SaveStats;
		// attributeController is unset when Awake returned early, hence the check.
		if (attributeController)
		{
			attributeController.OnAttributeChange += OnAttChange;
		}
	}

	private void OnDisable()
	{
		DeathTriggerManager.Instance.OnEntityDie -= AbsorbStats;
		if (attributeController)
		{
			attributeController.OnAttributeChange -= OnAttChange;
		}
		CombatSpawner.Instance.OnCombatEnd -= SaveStats;
	}

	private void OnAttChange(string attKey)
	{
		if (attKey != scavangeKey)
		{
			return;
		}
		AttributeValue attribute = attributeController.GetAttribute(scavangeKey);
		// Below the rate, only the counter is updated; for example, 3 stacks at rate 5 show 3.
		if (attribute.Flat < conversionRate)
		{
			counterRef.SetValue((int)attribute.Flat, false);
			return;
		}
		// Spends one conversion per call: 7 stacks at rate 5 become 2, and ad and ap each gain
		// gainedAttValue.
		attribute.Flat -= conversionRate;
		counterRef.SetValue((int)attribute.Flat);
		triggersThisRound++;
		attributeController.SetAttribute(scavangeKey, attribute);
		attributeController.AddAttributeValue("ad", gainedAttValue);
		attributeController.AddAttributeValue("ap", gainedAttValue);
	}

	private void SaveStats()
	{
		if (!oneTriggerFlag)
		{
			oneTriggerFlag = true;
			AttributeValue attribute = attributeController.GetAttribute(scavangeKey);
			attributeSaveData?.SetAttribute(scavangeKey, attribute);
			// After the stack count is copied, the combat's gains are replayed on the save data
			// one conversion at a time.
			for (int i = 0; i < triggersThisRound; i++)
			{
				attributeSaveData?.AddAttributeValue("ad", gainedAttValue);
				attributeSaveData?.AddAttributeValue("ap", gainedAttValue);
			}
		}
	}

	private void AbsorbStats(EntityController dyingEntity)
	{
		// Only the death of a hero on this entity's own team triggers the stat absorption.
		if (dyingEntity.Team == entityController.Team && dyingEntity.IsOfTag("hero"))
		{
			AttributeController component = dyingEntity.GetComponent<AttributeController>();
			// statStealConversion is a percentage: at 25, a dying hero with 40 ad adds 10 ad.
			AttributeValue attribute = component.GetAttribute("ad") * statStealConversion / 100f;
			AttributeValue attribute2 = component.GetAttribute("ap") * statStealConversion / 100f;
			attributeController.AddAttributeValue("ad", attribute);
			attributeController.AddAttributeValue("ap", attribute2);
		}
	}
}
