/*
 * An effect that tweens the graphics container's scale to growFactor times its original size, or
 * back to the original size when reverse is set, with a bounce ease over growthDuration. For
 * example, growFactor 1.5 on an original scale of 1 grows it to 1.5.
 */
using DG.Tweening;
using UnityEngine;

public class GrowReworkEffect : EffectBase
{
    [SerializeField]
    private float growFactor = 1.5f;
    [SerializeField]
    private float growthDuration = .2f;
    [SerializeField]
    private bool reverse = false;

    private GraphicsContainer graphicsContainer;

    private void Awake()
    {
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // Killing running tweens first stops an earlier grow or shrink from fighting this one.
        graphicsContainer.transform.DOKill();
        graphicsContainer.transform.DOScale(reverse? graphicsContainer.OriginalSize : graphicsContainer.OriginalSize * growFactor, growthDuration).SetEase(Ease.OutBounce);
    }

    public override void LoadAttributes(AttributeController attributeController) {}
}
