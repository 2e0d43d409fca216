/*
 * On each activation, swaps the body sprite, the blood-moon sprite and, in the Dreek zone, the
 * mask sprite to "gorged" versions for a set duration. Afterwards it restores the sprites captured
 * at Start. The gorged body sprite is picked once at Start from the combat zone, so the zone must
 * already be set by then. Activating again restarts the timer instead of stacking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChompVisualEffect : EffectBase
{
    [SerializeField] private float duration = 3;
    [SerializeField] private List<Sprite> gorgedSprites = new();
    [SerializeField] private Sprite bloodmoonGorgedSprite;
    [SerializeField] private SpriteRenderer bloodmoonRenderer;
    [SerializeField] private SpriteMask dreekMask;
    [SerializeField] private Sprite dreekSprite;

    private Coroutine endChompRoutine;

    private GraphicsContainer graphicsContainer;
    private Sprite defaultSprite;
    private Sprite gorgedSprite;
    private Sprite bloodmoonDefaultSprite;
    private Sprite dreekDefaultSprite;
    private bool isDreek;

    private void Awake()
    {
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    private void Start()
    {
        // Default sprites are captured here, so they must be the resting ones at Start. Capturing
        // them after a swap would make the restore step bring back gorged sprites.
        defaultSprite = graphicsContainer.BodySpriteRenderer.sprite;
        bloodmoonDefaultSprite = bloodmoonRenderer.sprite;
        dreekDefaultSprite = dreekMask.sprite;
        var zone = CombatManager.Instance.Zone.zoneId;
        isDreek = zone == ZoneId.Dreek;
        // For example, Deep gives index 2. Zones not listed use the first gorged sprite.
        var spriteIndex = zone switch
        {
            ZoneId.Forest => 0,
            ZoneId.Frost => 1,
            ZoneId.Deep => 2,
            ZoneId.Koiland => 3,
            ZoneId.Dreek => 4,
            _ => 0,
        };

        gorgedSprite = gorgedSprites.SafeIndex(spriteIndex);
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!owner)
        {
            return;
        }

        if (endChompRoutine != null)
        {
            // Stopping the running routine skips its restore step. The new routine swaps the
            // gorged sprites in again and restores them a full duration from now.
            StopCoroutine(endChompRoutine);
        }
        
        endChompRoutine = StartCoroutine(EndChompRoutine());
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }

    private IEnumerator EndChompRoutine()
    {
        graphicsContainer.BodySpriteRenderer.sprite = gorgedSprite;
        bloodmoonRenderer.sprite = bloodmoonGorgedSprite;
        if (isDreek)
        {
            dreekMask.sprite = dreekSprite;
        }

        // The swap above runs at once inside StartCoroutine; only the restore below waits.
        yield return new WaitForSeconds(duration);

        graphicsContainer.BodySpriteRenderer.sprite = defaultSprite;
        bloodmoonRenderer.sprite = bloodmoonDefaultSprite;
        if (isDreek)
        {
            dreekMask.sprite = dreekDefaultSprite;
        }
    }
}
