/*
 * Runs a one-time phase change for a boss fight. When a health change leaves the boss at or below
 * half, its skills are stopped and locked, it retreats and turns immortal, oxygen stops, and the
 * boss and map fade out. A coroutine then spawns rings of eyes around the king and brings the boss
 * back with its debuffs cleared while everything fades in. It then ends immortality, unlocks and
 * refreshes the skills, and turns on the center eye, the second summons and the second tentacles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;

public class KrakenBlackout : MonoBehaviour
{
	[SerializeField]
	private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

	[SerializeField]
	private Health bossHealth;

	[SerializeField]
	private GameObject centerEye;

	[SerializeField]
	private GameObject eyePrefab;

	[Range(0f, 1f)]
	[SerializeField]
	private float volume = 1f;

	[SerializeField]
	private SkillController[] skillController;

	[SerializeField]
	private KrakenSpecialControls specialControls;

	[SerializeField]
	private GameObject secondTentacles;

	[SerializeField]
	private GameObject secondSummons;

	[SerializeField]
	private AudioClip audioClip;

	private const float FadeEnd = 2f;

	private const float FadeStart = 2f;

	private BuffController buffController;

	private AttributeController attributeController;

	private void Awake()
	{
		attributeController = base.gameObject.GetComponentPlugged<AttributeController>();
		buffController = base.gameObject.GetComponentPlugged<BuffController>();
		bossHealth.OnChangedEvent += TriggerBlackout;
	}

	/// <summary>
	/// Tweens the alpha of every listed renderer to endValue over duration seconds with DOTween, so
	/// 0 hides the boss and 1 shows it again.
	/// </summary>
	public void Fade(float duration, float endValue)
	{
		foreach (SpriteRenderer spriteRenderer in spriteRenderers)
		{
			spriteRenderer.DOFade(endValue, duration);
		}
	}

	/// <summary>
	/// Runs on every health change of the boss; amount is ignored and only the current percentage
	/// matters.
	/// </summary>
	private void TriggerBlackout(float amount)
	{
		// Continues only once health is at or below half: 0.5 exactly triggers, while 0.51
		// returns.
		if (!(bossHealth.GetPercentage() > 0.5f))
		{
			bossHealth.SetCurrent(0.5f, true);
			// Skills are stopped and locked so none can fire during the blackout; EyeSpawner
			// unlocks them later.
			SkillController[] array = skillController;
			foreach (SkillController skillController in array)
			{
				skillController.Stop();
				skillController.Locked = true;
			}
			BossTrackController.Instance.PlayMoment();
			specialControls.Retreat();
			specialControls.StartImmortality();
			OxygenMeter.Instance?.StopOxygen("Danger!");
			// Unsubscribing here makes the blackout a one-time event even though health keeps
			// changing.
			bossHealth.OnChangedEvent -= TriggerBlackout;
			Fade(2f, 0f);
			KrakenBlackoutMap.Instance?.Fade(2f, true);
			// EyeSpawner gets the 2 s fade time so the eyes appear only after the boss has faded
			// out.
			StartCoroutine(EyeSpawner(2f));
			// On difficulty 2 and above, the boss also gets an armor AttributeValue(5, 0).
			if (DifficultyManager.Instance.Difficulty >= 2)
			{
				attributeController.AddAttributeValue("armor", new AttributeValue(5f, 0f));
			}
		}
	}

	/// <summary>
	/// Timeline from the start of the blackout, with waitStart 2: eyes spawn at 3.5 s, and the boss
	/// advances and fades back in at 8.5 s. Immortality ends and skills unlock at 10 s, and the
	/// second summons and tentacles appear at 11.5 s.
	/// </summary>
	private IEnumerator EyeSpawner(float waitStart)
	{
		yield return new WaitForSeconds(waitStart + 1.5f);
		SpawnEyes();
		yield return new WaitForSeconds(5f);
		specialControls.Advance();
		buffController.ClearDebuffs(false);
		Fade(2f, 1f);
		KrakenBlackoutMap.Instance?.Fade(2f, false);
		yield return new WaitForSeconds(1.5f);
		specialControls.EndImmortality();
		OxygenMeter.Instance?.GainOxygen(0, true);
		SkillController[] array = skillController;
		foreach (SkillController skillController in array)
		{
			skillController.Locked = false;
			skillController.Refresh(true);
		}
		centerEye.SetActive(value: true);
		yield return new WaitForSeconds(1.5f);
		secondSummons.SetActive(value: true);
		secondTentacles.SetActive(value: true);
		// Reparenting under the boss's Health transform makes the tentacles move with the boss.
		secondTentacles.transform.parent = bossHealth.transform;
	}

	/// <summary>
	/// Places eyes on concentric rings of six points around the king, with a budget of 30. It stops
	/// when the budget is spent or when no point of a ring is on screen.
	/// </summary>
	private void SpawnEyes()
	{
		int num = 30;
		int num2 = 6;
		float num3 = 3f;
		float num4 = 1.5f;
		// Points of a ring are 60° apart; quaternion turns a direction by that step.
		float num5 = 360f / (float)num2;
		Quaternion quaternion = Quaternion.AngleAxis(num5, Vector3.forward);
		Vector3 position = KingController.Instance.transform.position;
		bool flag = true;
		float num6 = 0f;
		while (num > 0 & flag)
		{
			flag = false;
			// Each ring's first direction starts from up and is shifted by ring × 10°, so rings
			// are staggered; for example, ring 2 starts at 20°.
			Vector3 vector = Quaternion.AngleAxis(num6 * (num5 / 6f), Vector3.forward) * Vector3.up;
			for (int i = 0; i < num2; i++)
			{
				// Ring radius grows by 1.5 per ring from 3: ring 0 at 3, ring 1 at 4.5, ring 2 at
				// 6.
				Vector2 point = new Ray2D(position, vector).GetPoint(num3 + num4 * num6);
				vector = quaternion * vector;
				// Only on-screen points spawn an eye, and any one of them keeps the outer loop
				// going for another ring. Within a ring, spawning continues until num drops below
				// zero.
				if (CombatSpawner.Instance.IsOnScreen(point))
				{
					StartCoroutine(DelayedEyeSpawn(point));
					flag = true;
					num--;
					if (num < 0)
					{
						break;
					}
				}
			}
			num6 += 1f;
		}
	}

	/// <summary>
	/// The eye is created at once but activated after a random 0–0.3 s delay, so a ring does not
	/// appear all in one frame.
	/// </summary>
	private IEnumerator DelayedEyeSpawn(Vector2 pos)
	{
		GameObject eye = UnityEngine.Object.Instantiate(eyePrefab, pos, Quaternion.identity);
		yield return new WaitForSeconds(UnityEngine.Random.value * 0.3f);
		eye.SetActive(value: true);
	}
}
