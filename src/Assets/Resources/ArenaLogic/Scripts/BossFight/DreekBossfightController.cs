/*
 * Shares one instance across all bosses of the fight and tracks each boss's Health. When a boss
 * dies, the first remaining boss receives the dead boss's weapon sprite and switches to its second
 * phase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DreekBossfightController : MonoBehaviour
{
	public static DreekBossfightController Instance;

	private List<Health> healths = new List<Health>();

	private void Awake()
	{
		Health componentPlugged = base.gameObject.GetComponentPlugged<Health>();
		// A later copy hands its boss to the existing instance and destroys its own object. The
		// first copy moves to the scene root, so destroying a former parent does not remove it.
		if (Instance)
		{
			Instance.RegisterBoss(componentPlugged);
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		RegisterBoss(componentPlugged);
		Instance = this;
		base.transform.SetParent(null);
	}

	private void RegisterBoss(Health bossHealth)
	{
		healths.Add(bossHealth);
		bossHealth.OnDiedEvent += BossDeath;
	}

	private void BossDeath(Health dyingBoss)
	{
		SpriteRenderer weaponSprite = dyingBoss.GetComponent<IDreekBossController>().SetDefeated();
		healths.Remove(dyingBoss);
		Health health = healths[0];
		// The survivor is unsubscribed so that its own death does not trigger another handoff.
		health.OnDiedEvent -= BossDeath;
		health.GetComponent<IDreekBossController>().SetSecondPhase(weaponSprite);
	}
}
