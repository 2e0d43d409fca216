using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BrightOnTrigger : MonoBehaviour
{
    // A bright copy of the object's art, over it, transparent until triggered.
    [SerializeField]
    private Image bright;

    private Sequence animationSequence;

    public void AnimateBright()
    {
        animationSequence?.Kill();
        animationSequence = DOTween.Sequence();
        animationSequence
            .Append(bright.DOFade(1f, 0.2f))
            .Append(bright.DOFade(0f, 0.2f));
    }

    private void OnDestroy()
    {
        animationSequence?.Kill();
    }
}
