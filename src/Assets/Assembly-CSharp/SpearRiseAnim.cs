/*
 * On Start, slides the spear sprite to local Y 0 over 0.25 s and bounces its scale from 1.5 times
 * the original back to the original over 0.3 s.
 */
using UnityEngine;

using DG.Tweening;


public class SpearRiseAnim : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spearRenderer;

    private void Start()
    {
        var originalScale = spearRenderer.transform.localScale;

        spearRenderer.transform.DOLocalMoveY(0, 0.25f);

        spearRenderer.transform.DOScale(originalScale, 0.3f)
            .From(originalScale * 1.5f)
            .SetEase(Ease.OutBounce);
    }
};
