/*
 * Plays a bounce on the quiver each time the skill activates, scaling it from 1.75 times its
 * resting scale back to rest over 0.3 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class QuiverOnSkillActivation : MonoBehaviour
{
	[SerializeField]
	private Transform quiverTransform;
	[SerializeField]
	private BaseSkill skill;
	[SerializeField]
	private float quiverPower = 1.75f;

	private Vector3 scale;

	void Start()
	{
		scale = quiverTransform.localScale;
	}

	private void OnDestroy()
	{
		quiverTransform.DOKill();
	}

	private void OnEnable()
	{
		skill.OnSkillActivated += QuiverAnimation;
	}

	private void OnDisable()
	{
		skill.OnSkillActivated -= QuiverAnimation;
	}

	private void QuiverAnimation()
	{
		// Killing the running tween first keeps activations from stacking, and the start size
		// comes from the scale stored at Start, not the current one.
		quiverTransform.DOKill();

		quiverTransform
			.DOScale(scale, 0.3f)
			.From(scale * quiverPower)
			.SetEase(Ease.OutBounce)
			;
	}
}
