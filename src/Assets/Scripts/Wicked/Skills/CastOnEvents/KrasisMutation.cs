/*
 * At Start, sets up the entity's look from its "KrasisMutation" attribute and the combat zone. It
 * enables the mutation object, sets the blood-moon sprite, enables the zone's region object and
 * picks the body sprite, plus the mask sprite in Dreek. Body sprites come in blocks of four per
 * zone, each ordered by the remapped mutation index. The block offsets are Forest 0, Frost 4, Deep
 * 8, Koiland 12 and Dreek 16.
 */
using System.Collections.Generic;
using UnityEngine;

public class KrasisMutation : MonoBehaviour
{
    [SerializeField] private List<GameObject> mutationPacks = new();
    [SerializeField] private List<GameObject> regionPacks = new();
    [SerializeField] private List<Sprite> sprites = new();
    [SerializeField] private List<Sprite> bloodmoonSprites = new();
    [SerializeField] private SpriteRenderer bloodmoonRenderer;
    [SerializeField] private List<Sprite> dreekSprites = new();
    [SerializeField] private SpriteMask dreekMask;

    private AttributeController attributeController;
    private GraphicsContainer graphicsContainer;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    private void Start()
    {
        var mutationIndex = (int)attributeController.GetAttribute("KrasisMutation").Value;

        // Mutations 1 and 3 swap slots. For example, mutation 1 in Deep picks body sprite 3 + 8 =
        // 11.
        var indexBloodmoon = mutationIndex switch
        {
            0 => 0,
            1 => 3,
            2 => 2,
            3 => 1,
            _ => 0,
        };

        mutationPacks.SafeIndex(mutationIndex).SetActive(true);
        // The blood-moon sprite is read before any zone offset is added, so only its first four
        // entries are used.
        bloodmoonRenderer.sprite = bloodmoonSprites.SafeIndex(indexBloodmoon);
        
        var zone = CombatManager.Instance.Zone.zoneId;
        switch (zone)
        {
            case ZoneId.Forest:
                regionPacks.SafeIndex(0).SetActive(true);
                break;
            case ZoneId.Frost:
                regionPacks.SafeIndex(1).SetActive(true);
                indexBloodmoon += 4;
                break;
            case ZoneId.Deep:
                regionPacks.SafeIndex(2).SetActive(true);
                indexBloodmoon += 8;
                break;
            case ZoneId.Koiland:
                regionPacks.SafeIndex(3).SetActive(true);
                indexBloodmoon += 12;
                break;
            case ZoneId.Dreek:
                regionPacks.SafeIndex(4).SetActive(true);
                indexBloodmoon += 16;
                // dreekSprites is indexed with the same offset as the body sprites, so its entries
                // 16 to 19 are the ones read.
                dreekMask.sprite = dreekSprites.SafeIndex(indexBloodmoon);
                break;
            // Zones not listed use the Forest block with no offset.
            default:
                regionPacks.SafeIndex(0).SetActive(true);
                break;
        }
        
        var sprite = sprites.SafeIndex(indexBloodmoon);
        graphicsContainer.BodySpriteRenderer.sprite = sprite;
    }
}
