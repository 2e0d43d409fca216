/*
 * Bobs a UI element 25 units above and below its start, half a second each way, for three loops.
 * It then stops new particles, shrinks the element to zero over one second and destroys it
 * together with the root object.
 */
using DG.Tweening;
using UnityEngine;

public class PatAnimation : MonoBehaviour
{
    [SerializeField] private GameObject root;
    [SerializeField] private ParticleSystem emmiter;
    [SerializeField] private RectTransform transf;
    public void Start()
    {
        float originPosition = transf.anchoredPosition.y;
        DOTween.Sequence().Append(transf.DOAnchorPosY(originPosition + 25f, 0.5f)).Append(transf.DOAnchorPosY(originPosition - 25f, 0.5f)).SetLoops(3).OnComplete(() =>
        {
            EndAnimation();
        });
    }

    public void EndAnimation()
    {
        var e = emmiter.emission;
        e.rateOverTime = 0f;
        DOTween.Sequence().Append(transf.DOScale(new Vector3(0f, 0f, 0f), 1f)).OnComplete(() =>
        {
            Destroy(transf.gameObject);
            Destroy(root);
        });
    }
}
