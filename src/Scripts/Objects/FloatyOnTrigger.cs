/*
 * Bobs the object up 0.05 units and back, 0.7 seconds each way, looping until stopped;
 * StopAnimation kills the loop and tweens to startPoint's height, so StartAnimation must run
 * first.
 */
using DG.Tweening;
using UnityEngine;

public class FloatyOnTrigger : MonoBehaviour
{
    private Sequence mySequence;
    private Transform startPoint;

    public void StartAnimation()
    {
        startPoint = transform;
        var floatPoint = transform.position.y;

        mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOMoveY(floatPoint + 0.05f, 0.7f))
                  .Append(transform.DOMoveY(floatPoint, 0.7f))
                  .SetLoops(-1);
        mySequence.Play();
    }

    public void StopAnimation()
    {
        mySequence?.Kill();
        transform.DOMoveY(startPoint.position.y, 0.01f);
    }
}
