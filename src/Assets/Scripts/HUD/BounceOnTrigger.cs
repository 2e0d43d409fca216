/*
 * Plays a short grow-then-settle bounce whenever AnimateBounce is called.
 */
using DG.Tweening;
using UnityEngine;

public class BounceOnTrigger : MonoBehaviour
{
    [SerializeField]
    private Transform container;

    [SerializeField]
    private float growFactor = 1.15f;

    private float commonScale;
    private float largeScale;
    private Sequence animationSequence;

    public void AnimateBounce()
    {
        animationSequence = DOTween.Sequence();
        // The targets are absolute, growFactor itself and then 1, regardless of the scale captured
        // in Start.
        animationSequence
            .Append(transform.DOScale(growFactor, 0.2f))
            .Append(transform.DOScale(1f, 0.2f).SetEase(Ease.OutBounce));
    }

    private void OnDestroy()
    {
        // Kills any unfinished bounce so it does not act on a destroyed transform.
        animationSequence?.Kill();
    }

    private void Start()
    {
        commonScale = transform.localScale.x;
        largeScale = commonScale * growFactor;
    }
}
