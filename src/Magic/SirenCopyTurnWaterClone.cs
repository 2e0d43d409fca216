/*
 * Mirrors the target horizontally by negating its x scale, but only when the resolved side is -1.
 * The side is either forced by forceSide or read from the owner's looking side.
 */
using System;
using UnityEngine;

public class SirenCopyTurnWaterClone : EffectBase
{
    [Range(-1f, 1f)]
    [SerializeField]
    int forceSide;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (forceSide == 1 || !target || (!owner && forceSide == 0)) return;
        var side = forceSide == 0 ? owner.GetComponent<GraphicsContainer>().GetLookingSide() : forceSide;

        // Any other side leaves the scale alone. Each qualifying call toggles the sign, so two
        // activations restore the original scale.
        if (side != -1f) return;

        var scale = target.transform.localScale;
        scale.x *= -1f;
        target.transform.localScale = scale;
    }

    public override void LoadAttributes(AttributeController attributeController)
    {

    }
    
}
