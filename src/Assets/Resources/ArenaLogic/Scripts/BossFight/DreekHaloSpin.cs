/*
 * Spins two halos forever in opposite directions, each making a relative full turn every 3 seconds
 * with the configured ease, and kills both tweens on destroy.
 */
using DG.Tweening;
using UnityEngine;

public class DreekHaloSpin : MonoBehaviour
{
	[SerializeField]
	private Ease ease = Ease.InOutExpo;

	[SerializeField]
	private Transform rightHalo;

	[SerializeField]
	private Transform leftHalo;

	private void Start()
	{
		rightHalo.DORotate(new Vector3(0f, 0f, 360f), 3f, RotateMode.Fast).SetLoops(-1).SetRelative()
			.SetEase(ease);
		leftHalo.DORotate(new Vector3(0f, 0f, -360f), 3f, RotateMode.Fast).SetLoops(-1).SetRelative()
			.SetEase(ease);
	}

	private void OnDestroy()
	{
		rightHalo.DOKill();
		leftHalo.DOKill();
	}
}
