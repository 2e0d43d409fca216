/*
 * Shares large hits among the carriers of a spoon. Every instance registers its entity in the
 * static bigSpoons list and gets a cooldown indicator. Only the first survives as Instance and
 * hooks ShareDestiny into the before-damage step of the king and each party hero. A hit of at
 * least 20, taken while the shared cooldown is ready, is halved and made non-lethal, and its
 * halved value is split as damage among the other carriers, with heal-over-time buffs handed out.
 * For the rest of that frame, further big hits are cancelled on carriers and halved elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VessDirtySpoon : MonoBehaviour
{
	[SerializeField]
	private Sprite buffSprite;

	[SerializeField]
	private CooldownLegoSkill externalCooldown;

	[SerializeField]
	private CooldownIndicatorBuffPluggin cooldownPlugin;

	/// <summary>
	/// Static, so carriers from every instance, including destroyed duplicates, share one list.
	/// </summary>
	private static List<EntityController> bigSpoons = new List<EntityController>();

	private EntityController scoreOwner;

	private Func<DamagePayload, DamagePayload> shareDestinyFunction;

	private static VessDirtySpoon Instance;

	private bool sameFrame;

	private void Awake()
	{
		EntityController component = base.gameObject.GetComponentPlugged<EntityController>();
		if (!bigSpoons.Contains(component))
		{
			bigSpoons.Add(component);
		}
		CooldownIndicatorBuffPluggin indicator = UnityEngine.Object.Instantiate(cooldownPlugin, component.transform);
		// Indicators of later carriers track the first instance's cooldown, so all of them show
		// the one shared cooldown.
		indicator.SetCooldownReal(Instance ? Instance.externalCooldown : externalCooldown);
		indicator.gameObject.SetActive(true);
		if (Instance)
		{
			// Duplicates register their carrier and indicator first, then destroy their own
			// object.
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		Instance = this;
		base.transform.SetParent(null);
		shareDestinyFunction = ShareDestiny;
		scoreOwner = component;
	}

	private void Start()
	{
		RegisterHero(KingController.Instance.GetComponent<EntityController>());
		PartyController.Instance.PartyPairingList.ForEach(delegate((int, HeroDataRework, EntityController) x)
		{
			RegisterHero(x.Item3);
		});
		// Heroes spawned later are hooked as well.
		PartyController.Instance.OnHeroSpawn += RegisterHero;
	}

	private void RegisterHero(EntityController entityController)
	{
		if (entityController)
		{
			entityController.GetComponent<Health>().OnBeforeDamageDealt += (1, shareDestinyFunction);
		}
	}

	private DamagePayload ShareDestiny(DamagePayload payload)
	{
		// Hits below 20 pass through untouched.
		if (payload.Value < 20f)
		{
			return payload;
		}
		// While the window is open, big hits on carriers are cancelled, and hits on others are
		// halved, made non-lethal and half-healed.
		if (sameFrame)
		{
			if (bigSpoons.Contains(payload.Target))
			{
				payload.IsLethal = false;
				payload.Value = 0f;
			}
			else
			{
				ApplyHealing(payload.Target, payload.Value / 2f);
				payload.IsLethal = false;
				payload.Value /= 2f;
			}
			return payload;
		}
		// Outside that window, sharing needs the shared cooldown to be ready.
		if (!externalCooldown.OffCooldown)
		{
			return payload;
		}
		externalCooldown.EnterCooldown();
		payload.Value /= 2f;
		payload.IsLethal = false;
		// The target heals over time by the already halved value: a 100 hit becomes 50 dealt plus
		// a 50 heal.
		ApplyHealing(payload.Target, payload.Value);
		// Destroyed carriers are pruned before splitting.
		bigSpoons = bigSpoons.Where((EntityController x) => (bool)x).ToList();
		IEnumerable<EntityController> enumerable = bigSpoons.Where((EntityController x) => x != payload.Target);
		// Example: a 100 hit halved to 50 with two other carriers deals 25 to each and heals each
		// by 50. With no other carrier, the loop does not run.
		float num = payload.Value / (float)enumerable.Count();
		foreach (EntityController item in enumerable)
		{
			item.GetComponent<Health>().TakeDamage(new DamagePayload(payload)
			{
				Value = num
			});
			ApplyHealing(item, payload.Value);
		}
		sameFrame = true;
		StartCoroutine(EndSameFrame());
		return payload;
	}

	private IEnumerator EndSameFrame()
	{
		// Waits one frame before closing the window.
		yield return null;
		sameFrame = false;
	}

	private void ApplyHealing(EntityController target, float value)
	{
		// The heal is passed as a third of value with a 3 s duration; for example, 50 gives about
		// 16.67.
		HealOverTimeBuff buff = new HealOverTimeBuff
		{
			HealValue = new AttributeValue(value / 3f, 0f),
			Duration = 3f,
			Id = "dirtySpoonHeal",
			Sprite = buffSprite
		};
		target.GetComponent<BuffController>().ReceiveBuff(buff, scoreOwner);
	}
}
