/*
 * Skill that starts summonCount summons 0.1 s apart. Each is placed on a circle of radius 1.25
 * around the caster itself and fires the shared InvokeAtTargetEffect at the caster after a short
 * spawn effect. TrySkill always succeeds with zero cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class SaberRangedSummon : BaseSkill
{
	[SerializeField]
	private FadeAndDie spawnFX;

	[SerializeField]
	private Color spawnFXColor;

	[SerializeField]
	private int summonCount = 3;

	[SerializeField]
	private InvokeAtTargetEffect inokeEffect;

	private int index;

	private EntityController entityController;

	private AttributeController attributeController;

	private void Awake()
	{
		entityController = base.gameObject.GetComponentPlugged<EntityController>();
		attributeController = base.gameObject.GetComponentPlugged<AttributeController>();
	}

	public override bool TrySkill(out float cooldown)
	{
		cooldown = 0f;
		StartCoroutine(SummonRoutine());
		return true;
	}

	private IEnumerator SummonRoutine()
	{
		index = 0;
		while (index < summonCount)
		{
			yield return new WaitForSeconds(0.1f);
			// StartCoroutine runs SummonDelay up to its first yield at once, so it reads index
			// before the increment below.
			StartCoroutine(SummonDelay(entityController));
			index++;
		}
	}

	private IEnumerator SummonDelay(EntityController target)
	{
		// The offset angle is index / summonCount of a full turn; with 3 summons the offsets sit
		// 120° apart.
		float num = 6.28f * ((float)index / (float)summonCount);
		Vector3 summonPosOffset = new Vector3(Mathf.Sin(num), Mathf.Cos(num));
		summonPosOffset *= 1.25f;
		FadeAndDie fadeAndDie = UnityEngine.Object.Instantiate(spawnFX, target.transform.position + summonPosOffset, Quaternion.identity);
		fadeAndDie.SetUp(spawnFXColor, false);
		fadeAndDie.Activate(0.35f, 1f);
		// Each summon waits 0.35–0.45 s, the spawn effect's 0.35 s plus random jitter.
		yield return new WaitForSeconds(0.35f + UnityEngine.Random.value * 0.1f);
		inokeEffect.SummonOffset = summonPosOffset;
		inokeEffect.LoadAttributes(attributeController);
		inokeEffect.Activate(target, entityController, base.gameObject);
	}
}
