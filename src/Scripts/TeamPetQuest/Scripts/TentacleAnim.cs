/*
 * Plays a telegraph-then-strike animation as one DOTween sequence. The fill image grows from empty
 * to full over the given duration. After that, the optional tentacle image snaps in and an
 * optional hit effect spawns. The base and fill then fade while a crack image appears, the
 * remaining visuals fade out, and FadeAndDie is started. Abort only starts FadeAndDie with its
 * default arguments.
 */
#pragma warning disable 0649

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TentacleAnim : MonoBehaviour
{
    [SerializeField] private Image baseArea;
    [SerializeField] private Image fillArea;
    [SerializeField] private Image crackArea;
    [SerializeField] private GameObject hitVFX;
    [SerializeField] private Image tentacleArea;
    [SerializeField] private FadeAndDie fadeAndDie;
    [SerializeField] private bool detach = true;

    public void Anim(float duration)
    {
        if (detach)
            transform.SetParent(null);
        
        var sequence = DOTween.Sequence();
        // The fill lasts the caller's duration; TentacleSmack passes the same delay it waits
        // before hitting, so the area is full at impact.
        sequence.Append(fillArea.DOFillAmount(1, duration).From(0));
        sequence.AppendCallback(() =>
        {
            // Unparents at the strike even when detach is false, so the rest of the animation no
            // longer moves with the spawner.
            transform.SetParent(null);
        });
        
        if(tentacleArea)
        {
            sequence.Append(tentacleArea.rectTransform.DOLocalRotate(Vector3.zero, 0.05f));
            sequence.Join(tentacleArea.DOFade(1, 0.075f));
            // The Join calls run alongside the rotation. The scale goes from 1.3 times the current
            // size back down to the current size.
            sequence.Join(tentacleArea.transform.DOScale(tentacleArea.transform.localScale, 0.1f).From(tentacleArea.transform.localScale * 1.3f));
        }

        if (hitVFX)
        {
            sequence.AppendCallback(() =>
            {
                var hit = Instantiate(hitVFX, transform.position, transform.rotation);
                hit.SetActive(true);
            });
        }

        sequence.Append(fillArea.DOFade(0, 0.5f));
        sequence.Join(baseArea.DOFade(0, 0.5f));
        sequence.Join(baseArea.transform.DOScale(baseArea.transform.localScale * 1.3f, 0.2f));
        if (crackArea)
        {
            sequence.Join(crackArea.DOFade(1, 0.1f));
        }
        if (tentacleArea)
        {
            sequence.Append(tentacleArea.DOFade(0, 1f));
            sequence.Join(tentacleArea.transform.DOScale(tentacleArea.transform.localScale * 0.5f, 1f));
        }
        
        // Half-second hold before the crack fades out.
        sequence.AppendInterval(0.5f);
        if (crackArea)
        {
            sequence.Append(crackArea.DOFade(0, 1f));
        }
        sequence.AppendCallback(() =>
        {
            fadeAndDie.Activate(0.5f, 1);
        });
    }

    public void Abort()
    {
        fadeAndDie.Activate();
    }
}
