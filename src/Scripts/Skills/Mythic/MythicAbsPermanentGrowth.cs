/*
 * Multiplies the target's GraphicsContainer OriginalSize by factor, so repeated activations
 * compound; a factor of 1.1 applied twice gives 1.21. Targets without a GraphicsContainer are
 * skipped.
 */
using UnityEngine;

public class MythicAbsPermanentGrowth : EffectBase
{
    [SerializeField] private float factor = 1;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !target.TryGetComponent<GraphicsContainer>(out GraphicsContainer target_graphics)) return;

        target_graphics.OriginalSize *= factor;
    }

    public override void LoadAttributes(AttributeController attributeController)
    {

    }
}
