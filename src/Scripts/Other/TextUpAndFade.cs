/*
 * Plays a one-shot popup on spawn. The text grows from a tenth to full size, then shrinks to half
 * while rising half a unit, fades out, and finally destroys its own object.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextUpAndFade : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private RectTransform rectTransform;


    private void Start()
    {
        var endPosition = rectTransform.position;
        endPosition += Vector3.up * 0.5f;

        var seq = DOTween.Sequence();
        seq.Append(rectTransform.DOScale(Vector3.one, 0.3f).From(Vector3.one * 0.1f)).Append(
                rectTransform.DOScale(Vector3.one * 0.5f, 0.1f))
            .Join(rectTransform.DOMove(endPosition, 1f))
            .AppendInterval(0.3f)
            .Join(canvasGroup.DOFade(0f, 0.3f))
            .AppendCallback(() => { Destroy(gameObject); });

        seq.Play();
    }
}
