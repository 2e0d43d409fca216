/*
 * Picks the renderer's sprite once at Start from the owner's level, clamped to the last entry, so
 * it expects at least one sprite. With 3 sprites, level 1 shows index 1 and level 5 shows index 2.
 */
using UnityEngine;

public class SwapSpriteLevel : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private Sprite[] listSprites;

    private AttributeController attributeController;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();

        if (!spriteRenderer)
            spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        spriteRenderer.sprite = listSprites[Mathf.Min(attributeController.GetLevel(), listSprites.Length - 1)];
    }
}
