/*
 * Plays a one-time scale bounce on start, then removes only this component.
 */
using DG.Tweening;
using UnityEngine;
using Utility;

public class BounceOnStart : MonoBehaviour
{
    [SerializeField] private float growFactor = 1.15f;
    [SerializeField] private Transform container;
    private float commonScale;
    private float largeScale;

    private void Start()
    {
        var containerScale = container.localScale.x;
        commonScale = transform.localScale.x;
        largeScale = commonScale * growFactor;
        
        var sequence = DOTween.Sequence();
        // DOScale with a float sets all axes to growFactor itself, not a multiple of the current
        // scale.
        sequence.Append(transform.DOScale(growFactor, .5f));
        // Settles to the container's x scale with a bounce ease, half a second per step.
        sequence.Append(transform.DOScale(containerScale, .5f).SetEase(Ease.OutBounce));
        sequence.OnComplete(() =>
        {
            Destroy(this);
        });
    }
}
