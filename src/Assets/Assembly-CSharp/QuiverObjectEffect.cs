/*
 * Plays a bounce scale tween on a chosen transform over 0.3 s, from the scale cached at Start
 * times quiverPower back to that scale. It plays on Start if quiverOnStart is set, and whenever
 * the effect is activated.
 */
using DG.Tweening;

using UnityEngine;

public class QuiverObjectEffect : EffectBase
{
    [SerializeField]
    private float quiverPower = 1.75f;

    [SerializeField]
    private Transform quiverTransform;

    [SerializeField]
    private bool quiverOnStart;

    private Vector3 scale;

    private void Start()
    {
        // Cached once, so every quiver settles on the same scale instead of one caught mid-tween.
        scale = quiverTransform.localScale;

        if (quiverOnStart)
        {
            QuiverAnimation();
        }
    }

    private void OnDestroy()
    {
        // Kills tweens on the transform so none keeps running on a destroyed object.
        quiverTransform.DOKill();
    }

    public void QuiverAnimation()
    {
        // Killing first stops an earlier quiver from competing with this one. Example: quiverPower
        // 1.75 on scale (1, 1, 1) jumps to 1.75 and bounces back to 1.
        quiverTransform.DOKill();

        quiverTransform
            .DOScale(scale, 0.3f)
            .From(scale * quiverPower)
            .SetEase(Ease.OutBounce);
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        QuiverAnimation();
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
