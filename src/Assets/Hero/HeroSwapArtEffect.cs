/*
 * Swaps body and weapon sprites, and optionally the hand colour, on the GraphicsContainer found on
 * this effect's own object when the effect activates.
 */
using UnityEngine;

public class HeroSwapArtEffect : EffectBase {
    [SerializeField] private Color handColor = Color.white;
    [SerializeField] private Sprite bodySprite;
    [SerializeField] private Sprite weaponSprite;
    private GraphicsContainer graphicsContainer;

    private void Awake() {
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    /// <summary>
    /// The target is only checked for null; the changes go to this object's container. A sprite
    /// left unset keeps the current one.
    /// </summary>
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null) {
        if (!target) return;

        if (bodySprite)
            graphicsContainer.BodySpriteRenderer.sprite = bodySprite;

        if (weaponSprite)
            graphicsContainer.WeaponSpriteRenderer.sprite = weaponSprite;

        // White means keep the current hand colour, so a white hand colour can never be applied
        // here.
        if (handColor != Color.white) graphicsContainer.handSpriteRenderer.color = handColor;
    }

    public override void LoadAttributes(AttributeController attributeController) {
    }
}
