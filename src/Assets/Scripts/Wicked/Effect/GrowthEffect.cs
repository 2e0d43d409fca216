/*
 * Tweens the target's graphics transform, with a bouncing ease, to its original size multiplied by
 * growFactor, or divided by it when reversed.
 */
using DG.Tweening;
using UnityEngine;

public class GrowthEffect : EffectBase
{
    [SerializeField] private bool reverse;
    [SerializeField] private float growFactor = 1.5f;
    [SerializeField] private float growthDuration = 0.2f;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }


        var graphics = target.GetComponent<GraphicsContainer>();

        if (!graphics)
        {
            return;
        }

        // Starting from OriginalSize instead of the current scale stops repeated activations from
        // compounding. Growing twice with factor 1.5 still ends at 1.5 times the original.
        var finalValue = graphics.OriginalSize;

        if (reverse)
        {
            finalValue /= growFactor;
        }
        else
        {
            finalValue *= growFactor;
        }

        graphics.transform.DOScale(finalValue, growthDuration).SetEase(Ease.OutBounce);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
