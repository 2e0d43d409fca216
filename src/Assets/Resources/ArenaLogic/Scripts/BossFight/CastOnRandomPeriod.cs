/*
 * Repeatedly triggers a skill after random waits between refreshRateMin and refreshRateMax. When
 * an attribute controller is present, each wait is passed through its cooldown calculation with
 * the listed scales. One coroutine runs while the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CastOnRandomPeriod : MonoBehaviour
{
	[SerializeField]
	private float refreshRateMin = 1f;

	[SerializeField]
	private float refreshRateMax = 3f;

	[SerializeField]
	private List<string> scales = new List<string> { "cdr" };

	[SerializeField]
	private BaseSkill nextSkill;

	private AttributeController attributeController;

	private Coroutine refreshRoutine;

	private void Awake()
	{
		attributeController = base.gameObject.GetComponentPlugged<AttributeController>();
	}

	private void Start()
	{
		// OnEnable runs before Start, so both check the stored routine to avoid starting two
		// loops; OnDisable clears it so that re-enabling restarts the loop.
		if (refreshRoutine == null)
		{
			refreshRoutine = StartCoroutine(Refresh());
		}
	}

	private void OnEnable()
	{
		if (refreshRoutine == null)
		{
			refreshRoutine = StartCoroutine(Refresh());
		}
	}

	private void OnDisable()
	{
		if (refreshRoutine != null)
		{
			StopCoroutine(refreshRoutine);
			refreshRoutine = null;
		}
	}

	private IEnumerator Refresh()
	{
		// The first wait starts only after two frames have passed.
		yield return null;
		yield return null;
		while (true)
		{
			yield return new WaitForSeconds(WaitTime());
			nextSkill.TrySkill(out var _);
		}
	}

	private float WaitTime()
	{
		if (!attributeController)
		{
			return Random.Range(refreshRateMin, refreshRateMax);
		}
		return attributeController.CalculateCooldown(Random.Range(refreshRateMin, refreshRateMax), scales);
	}
}
