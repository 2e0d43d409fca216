/*
 * Base for a two-phase boss. A damage hook drops it to half health once and enables mid-phase
 * objects. When the partner boss dies, the fight controller calls SetSecondPhase: the boss becomes
 * immune and rooted, gains bonus health and armour, and swaps phase objects over two seconds. It
 * then runs the subclass ultimate once and recasts it every 30 seconds, or sooner after enough
 * damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class IDreekBossController : MonoBehaviour
{
	[SerializeField]
	private bool isRed = true;

	[SerializeField]
	private SpriteRenderer weaponRef;

	[SerializeField]
	private BossSoftDamageCap bossCap;

	[SerializeField]
	private string secondPhaseName = "";

	[SerializeField]
	private AudioClip secondPhaseLoop;

	[SerializeField]
	private List<GameObject> firstPhaseStuffPre = new List<GameObject>();

	[SerializeField]
	private List<GameObject> firstPhaseStuff = new List<GameObject>();

	[SerializeField]
	private List<GameObject> midPhaseStuff = new List<GameObject>();

	[SerializeField]
	private List<GameObject> secondPhaseStuffPre = new List<GameObject>();

	[SerializeField]
	private List<GameObject> secondPhaseStuff = new List<GameObject>();

	protected AttributeController attributeController;

	protected Health health;

	protected SkillController skillController;

	protected BuffController buffController;

	protected bool isSecondPhase;

	private EntityController entityController;

	private HealthBarBoss healthBarBoss;

	private Coroutine castUltCoroutine;

	private float accumulatedEarlyUltDamage;

	private float earlyUltDamageTakenTrigger;

	public virtual void Awake()
	{
		entityController = base.gameObject.GetComponentPlugged<EntityController>();
		attributeController = base.gameObject.GetComponentPlugged<AttributeController>();
		health = base.gameObject.GetComponentPlugged<Health>();
		skillController = base.gameObject.GetComponentPlugged<SkillController>();
		buffController = base.gameObject.GetComponentPlugged<BuffController>();
		healthBarBoss = base.gameObject.GetComponentPlugged<HealthBarBoss>();
		// Registered under key -1; SetSecondPhase removes the same pair in case the mid phase
		// never triggered.
		health.OnBeforeDamageDealt += (-1, TriggerMidPhase);
	}

	public SpriteRenderer SetDefeated()
	{
		weaponRef.transform.SetParent(null);
		weaponRef.gameObject.SetActive(value: true);
		return weaponRef;
	}

	public void SetSecondPhase(SpriteRenderer enemyWeaponSprite)
	{
		health.OnBeforeDamageDealt += (1000, Immortality);
		health.OnBeforeDamageDealt -= (-1, TriggerMidPhase);
		skillController.RemoveAllSkills();
		entityController.Type = EntityType.NoType;
		bossCap.EndFightOnDeath = true;
		isSecondPhase = true;
		BossTrackController.Instance.secondLoopAudio = secondPhaseLoop;
		BossTrackController.Instance.PlayMoment();
		firstPhaseStuffPre.ForEach(delegate(GameObject x)
		{
			x.SetActive(value: false);
		});
		float num = 2f;
		buffController.ReceiveBuff(new RootBuff
		{
			Duration = -1f,
			HardStop = true
		});
		if (enemyWeaponSprite)
		{
			// The fallen boss's weapon glides to this boss over the same 2 s that ReactivateBoss
			// waits, and then its renderer is destroyed.
			enemyWeaponSprite.transform.DOMove(base.transform.position, num).OnComplete(delegate
			{
				UnityEngine.Object.Destroy(enemyWeaponSprite);
			});
		}
		StartCoroutine(ReactivateBoss(num));
	}

	private IEnumerator ReactivateBoss(float duration)
	{
		DreekDevotionFloor.Instance.SwitchColor(isRed ? 100 : (-100));
		buffController.ClearDebuffs();
		float value = attributeController.GetAttribute("BossExtraHP").Value;
		float value2 = attributeController.GetAttribute("BossExtraArmor").Value;
		// Bonus health is added to both current and maximum; for example, 400/1000 with a 500
		// bonus becomes 900/1500, and the early-ult trigger becomes 900 / 4 = 225.
		float num = value + health.GetCurrent();
		float num2 = value + health.GetMax();
		health.SetHealth(num2);
		health.SetCurrent(num, false);
		attributeController.AddAttributeValue("armor", new AttributeValue(value2));
		earlyUltDamageTakenTrigger = num / 4f;
		// A quarter of the duration passes before the health bar swap, which then takes the
		// remaining three quarters.
		yield return new WaitForSeconds(duration * 0.25f);
		healthBarBoss.Replace(secondPhaseName, false, duration * 0.75f);
		yield return new WaitForSeconds(duration * 0.75f);
		firstPhaseStuff.ForEach(delegate(GameObject x)
		{
			x.SetActive(value: false);
		});
		secondPhaseStuffPre.ForEach(delegate(GameObject x)
		{
			x.SetActive(value: true);
		});
		entityController.Type = EntityType.Unit;
		buffController.RemoveBuff("Root");
		health.OnBeforeDamageDealt -= (1000, Immortality);
		// The first ultimate runs to completion before second-phase objects appear and early-ult
		// damage tracking begins.
		yield return UltimateCoroutine();
		secondPhaseStuff.ForEach(delegate(GameObject x)
		{
			x.SetActive(value: true);
		});
		health.OnBeforeDamageDealt += (-1, EarlyUlt);
		castUltCoroutine = StartCoroutine(RecastUltimate());
	}

	private DamagePayload Immortality(DamagePayload damagePayload)
	{
		damagePayload.Value = 0f;
		return damagePayload;
	}

	private DamagePayload TriggerMidPhase(DamagePayload payload)
	{
		// The hit passes through while the boss would stay above half its maximum. For example,
		// with max 1000 and current 600, a 50 hit leaves 550 and passes; a 150 hit would leave
		// 450, so it triggers the mid phase and is cancelled.
		if (health.GetCurrent() - payload.Value > health.GetMax() / 2f)
		{
			return payload;
		}
		// Unsubscribing first makes the mid phase run only once.
		health.OnBeforeDamageDealt -= (-1, TriggerMidPhase);
		entityController.Tags.Add("phase2");
		health.SetCurrent(0.5f, true);
		midPhaseStuff.ForEach(delegate(GameObject x)
		{
			x.SetActive(value: true);
		});
		payload.Value = 0f;
		return payload;
	}

	private DamagePayload EarlyUlt(DamagePayload damagePayload)
	{
		// Non-positive values are ignored. Once damage since the last reset reaches a quarter of
		// the post-transition current health, the timed loop is replaced by an immediate cast.
		if (damagePayload.Value <= 0f)
		{
			return damagePayload;
		}
		accumulatedEarlyUltDamage += damagePayload.Value;
		if (accumulatedEarlyUltDamage >= earlyUltDamageTakenTrigger)
		{
			castUltCoroutine = StartCoroutine(CastUltEarly());
		}
		return damagePayload;
	}

	private IEnumerator RecastUltimate()
	{
		// The tally is reset before and after each cast, so damage taken during the ultimate does
		// not carry over to the next early cast.
		while (true)
		{
			yield return new WaitForSeconds(30f);
			accumulatedEarlyUltDamage = 0f;
			yield return UltimateCoroutine();
			accumulatedEarlyUltDamage = 0f;
		}
	}

	private IEnumerator CastUltEarly()
	{
		// Stopping the running loop keeps a single timer; after the early cast, the 30 s wait
		// starts fresh.
		if (castUltCoroutine != null)
		{
			StopCoroutine(castUltCoroutine);
		}
		accumulatedEarlyUltDamage = 0f;
		yield return UltimateCoroutine();
		accumulatedEarlyUltDamage = 0f;
		castUltCoroutine = StartCoroutine(RecastUltimate());
	}

	/// <summary>
	/// Each boss implements this. Callers await it as a nested coroutine, so they resume only after
	/// it finishes.
	/// </summary>
	protected abstract IEnumerator UltimateCoroutine();
}
