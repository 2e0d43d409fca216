/*
 * Effect that, when activated with an owner, makes the assigned sprite fully transparent at once,
 * waits two seconds, then uses DOTween to fade it back to its prior alpha over two seconds; the
 * target is ignored.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class HandFadeOutEffect : EffectBase
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!owner)
            return;

        StartCoroutine(FadeOut());
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        
    }

    private IEnumerator FadeOut()
    {
        float originalAlpha = spriteRenderer.color.a;
        Color col = spriteRenderer.color;
        col.a = 0f;
        spriteRenderer.color = col;

        yield return new WaitForSeconds(2);

        spriteRenderer.DOFade(originalAlpha, 2);
    }
}
