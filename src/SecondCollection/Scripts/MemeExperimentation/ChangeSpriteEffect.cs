/*
 * Replaces the target's body sprite with a fixed sprite, skipping targets without a
 * GraphicsContainer. Nothing here restores the old sprite, and no attributes are loaded.
 */
using UnityEngine;

public class ChangeSpriteEffect : EffectBase
{

    [SerializeField] private Sprite newSprite;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        var graphicsContainer = target.GetComponent<GraphicsContainer>();
        if (!graphicsContainer) return;

        graphicsContainer.BodySpriteRenderer.sprite = newSprite;
        
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        return;
    }
}
