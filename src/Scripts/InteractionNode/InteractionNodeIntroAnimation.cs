/*
 * Slides the object's RectTransform in horizontally: it snaps to local X -9, then moves to 0 over
 * two seconds.
 */
using DG.Tweening;
using UnityEngine;

public class InteractionNodeIntroAnimation : MonoBehaviour
{
   private void Start()
    {
        RectTransform rect = GetComponent<RectTransform>();
        DOTween.Sequence()
        .Append(rect.DOLocalMoveX(-9, 0, false))
        .Append(rect.DOLocalMoveX(0, 2));
    }
}
