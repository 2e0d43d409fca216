/*
 * Plays the telegraph animation for a line attack with DOTween: the fill image grows over
 * Duration, then a strike flash plays while the area fades, and finally the object destroys
 * itself. The creator sets Duration right after instantiating. Start reads it because Start runs
 * after that assignment, while Awake has already run during instantiation.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AoELineVisualPlugin : MonoBehaviour
{
    [SerializeField] private bool detach = true;
    [SerializeField] private Image baseArea;
    [SerializeField] private Image fillArea;
    [SerializeField] private Image crackArea;
    [SerializeField] private Transform strikeTransform;
    [SerializeField] private Image strikeImage;
    [SerializeField] private FadeAndDie fadeAndDie;
    public float Duration;


    private AoELineEffect lineEffect;
    private Sequence sequence;

    private void Awake()
    {
        lineEffect = gameObject.GetComponentPlugged<AoELineEffect>();
    }
    private void Start()
    {
        Anim(Duration);
    }
    private void OnDestroy()
    {
        // Killing without completing stops pending tweens and callbacks, including the final
        // Destroy, from running against a destroyed object.
        sequence?.Kill(false);
        baseArea?.DOKill(false); fillArea?.DOKill(false); crackArea?.DOKill(false); strikeImage?.DOKill(false);
        Destroy(gameObject);
    }
    public void Anim(float duration)
    {
        // When detach is false, the visual follows its parent during the fill and is unparented
        // only by the callback after it.
        if (detach)
        {
            transform.SetParent(null);
        }
        sequence = DOTween.Sequence();
        // Timeline for a 1-second Duration: the fill ends at 1s, the fades end at 1.5s, the
        // interval runs to 2s, and with a crack image the object is destroyed at 2.5s.
        sequence.Append(fillArea.DOFillAmount(1f, duration).From(0f));
        sequence.AppendCallback(() =>
        {
            transform.SetParent(null);
            StrikeEffect();
        });
        sequence.Append(fillArea.DOFade(0f, 0.5f));
        sequence.Join(baseArea.DOFade(0f, 0.5f));
        sequence.Join(baseArea.transform.DOScale(baseArea.transform.localScale * 1.3f, 0.2f));
        sequence.AppendInterval(0.5f);
        if (crackArea)
        {
            sequence.Append(crackArea.DOFade(0f, 0.5f));
        }
        sequence.AppendCallback(() =>
        {
            Destroy(gameObject);
        });
    }

    private void StrikeEffect()
    {
        if (strikeTransform == null) return;
        Sequence strikeSequence = DOTween.Sequence();
        strikeSequence.Append(strikeTransform.DOLocalRotate(Vector3.zero, 0.2f));
        strikeSequence.Join(strikeImage.DOFade(1f, 0.075f));
        strikeSequence.Join(strikeTransform.DOScale(strikeTransform.localScale, 0.1f).From(strikeTransform.localScale * 1.3f, true));
        strikeSequence.Append(strikeImage.DOFade(0f, 0.1f));
        // From with setImmediately has already set the scale to 1.3 times the start, so this
        // shrink target is 0.65 of the original scale.
        strikeSequence.Join(strikeTransform.DOScale(strikeTransform.localScale * 0.5f, 1f));
        if (crackArea)
        {
            strikeSequence.Join(crackArea.DOFade(1f, 0.3f));
        }
    }
}
