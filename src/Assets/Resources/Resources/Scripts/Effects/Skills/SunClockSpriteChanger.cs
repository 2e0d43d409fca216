/*
 * Swaps an entity's body sprite, weapon sprite and main color to match the sun clock phase. It
 * applies the current phase at Start and then on every change. Phases 0 and 2 have their own dawn
 * and night looks, while the other phases share the neutral look. The weapon sprite is picked from
 * that phase's list by the entity's level.
 */
using System.Collections.Generic;
using UnityEngine;

public class SunClockSpriteChanger : MonoBehaviour
{
    [SerializeField]
    private List<Sprite> dawnWeaponSprites = new List<Sprite>();
    [SerializeField]
    private List<Sprite> nightWeaponSprites = new List<Sprite>();
    [SerializeField]
    private List<Sprite> neutralWeaponSprites = new List<Sprite>();
    [SerializeField]
    private Sprite dawnSprite;
    [SerializeField]
    private Sprite nightSprite;
    [SerializeField]
    private Sprite neutralSprite;

    [SerializeField]
    private Color dawnColor = Color.white;
    [SerializeField]
    private Color nightColor = Color.white;
    [SerializeField]
    private Color neutralColor = Color.white;

    private SunClockManager sunCLock;
    private bool started;

    private GraphicsContainer graphicsContainer;
    private AttributeController attributeController;

    private void Awake()
    {
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start()
    {
        sunCLock = SunClockManager.Instance;
        // The current phase is applied before subscribing, because the manager broadcasts only
        // when a phase changes.
        ChangeSprite(sunCLock.GetSunTime());
        started = true;
        sunCLock.OnSunTimeChange += ChangeSprite;
    }

    private void OnEnable()
    {
        // The first subscription happens in Start. OnEnable re-subscribes only after that, when
        // sunCLock is already cached.
        if (started) sunCLock.OnSunTimeChange += ChangeSprite;
    }

    private void OnDisable()
    {
        sunCLock.OnSunTimeChange -= ChangeSprite;
    }

    private void ChangeSprite(int mode)
    {
        switch (mode)
        {
            case 0:
                graphicsContainer.BodySpriteRenderer.sprite = dawnSprite;
                // Each weapon list is indexed directly by GetLevel, so it needs an entry for every
                // level the entity can reach. For example, level 2 reads the third sprite.
                graphicsContainer.WeaponSpriteRenderer.sprite = dawnWeaponSprites[attributeController.GetLevel()];
                graphicsContainer.ChangeMainColor(dawnColor);
                break; 
            case 2:
                graphicsContainer.BodySpriteRenderer.sprite = nightSprite;
                graphicsContainer.WeaponSpriteRenderer.sprite = nightWeaponSprites[attributeController.GetLevel()];
                graphicsContainer.ChangeMainColor(nightColor);
                break;
            // Phases 1 and 3, and any other value, fall through to the neutral look.
            default:
                graphicsContainer.BodySpriteRenderer.sprite = neutralSprite;
                graphicsContainer.WeaponSpriteRenderer.sprite = neutralWeaponSprites[attributeController.GetLevel()];
                graphicsContainer.ChangeMainColor(neutralColor);
                break;
        }
    }
}
