/*
 * Shows a charge circle. The dark fill drains from full to empty over chargeDelay plus an
 * attribute bonus. Then the bright fill scales uniformly to 1.2 times its x scale, the fade
 * component is triggered, and the next skill fires once.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FillCircleEntity : MonoBehaviour
{
	[SerializeField]
	private float chargeDelay = 2f;

	[SerializeField]
	private string delayStatScale = "BlinkDelay";

	[SerializeField]
	private Image brightFill;

	[SerializeField]
	private Image darkFill;

	[SerializeField]
	private BaseSkill nextSkill;

	private FadeAndDieImage fadeAndDie;

	private AttributeController attributeController;

	private void Awake()
	{
		fadeAndDie = base.gameObject.GetComponentPlugged<FadeAndDieImage>();
		attributeController = base.gameObject.GetComponentPlugged<AttributeController>();
	}

	private void Start()
	{
		StartCoroutine(Filling());
	}

	private IEnumerator Filling()
	{
		darkFill.fillAmount = 1f;
		float passedTime = 0f;
		float delayAux = chargeDelay;
		if (attributeController)
		{
			delayAux += attributeController.GetAttribute(delayStatScale).Value;
		}
		while (passedTime < delayAux)
		{
			passedTime += Time.deltaTime;
			yield return null;
			// The fill tracks elapsed time over the total; for example, a 2 s delay plus 0.5 from
			// the attribute drains to half after 1.25 s. A total of zero or less skips the loop
			// entirely.
			darkFill.fillAmount = 1f - passedTime / delayAux;
		}
		float num = brightFill.transform.localScale.x * 1.2f;
		brightFill.transform.DOScale(num, 0.15f);
		if (fadeAndDie != null)
		{
			fadeAndDie.Activate();
		}
		if (nextSkill != null)
		{
			nextSkill.TrySkill(out var _);
		}
	}
}
