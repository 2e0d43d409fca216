/*
 * Bobs the object 0.05 units up and back, 0.7 seconds each way, looping forever; the tween is
 * killed when the object is destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class CrownFloaty : MonoBehaviour
{
    private Sequence mySequence;

    private void Start(){
        float basePos = transform.position.y;
        mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOMoveY(basePos + 0.05f, 0.7f)).Append(transform.DOMoveY(basePos, 0.7f)).SetLoops(-1);
        mySequence.Play();
    }

    private void OnDestroy(){
        mySequence.Kill();
    }
}
