/*
 * Plays the quiver animation on the target's GraphicsContainer. Targets without one are skipped,
 * and no attributes are loaded.
 */
using UnityEngine;

public class QuiverEffect : EffectBase
{
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        var graphicsContainer = target.GetComponent<GraphicsContainer>();
        if (!graphicsContainer) return;
        graphicsContainer.QuiverAnimation();
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
