/*
 * Uses the unit's armor as a resource spent on turret casts. Each cast from the CastOnStillLego
 * removes armorCost armor. The resulting attribute change calls UpdateCast, which disables casting
 * below the cost and picks a body sprite for the armor band.
 */
using UnityEngine;

public class ArtificerTurretBuild : MonoBehaviour
{

    [SerializeField] private float armorCost = 2;
    [SerializeField] private Sprite lowSprite;
    [SerializeField] private Sprite midSprite;
    [SerializeField] private Sprite highSprite;
    [SerializeField] private CastOnStillLego castOnStill;

    private AttributeController attributeController;
    private GraphicsContainer graphicsContainer;
    private float currentArmor;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    private void Start()
    {
        castOnStill.OnActivated += TurretCast;
        currentArmor = attributeController.GetAttribute("armor").Value;
        UpdateCast();
        attributeController.OnAttributeChange += ArmorChange;
    }

    private void ArmorChange(string attName)
    {
        if (attName != "armor") return;
        currentArmor = attributeController.GetAttribute("armor").Value;
        UpdateCast();
    }

    private void UpdateCast()
    {

        // With the default cost of 2, armor 3 shows the mid sprite and casting stays enabled. One
        // cast leaves 1, so casting is disabled and the low sprite shows.
        if (currentArmor < armorCost)
        {
            castOnStill.Disable();
            graphicsContainer.BodySpriteRenderer.sprite = lowSprite;

        }
        else
        {
            // Enable is called only when casting was disabled.
            if (!castOnStill.IsEnabled())
                castOnStill.Enable();
            // Uses the same 10 threshold as the default breakpoints in ShopAttributeSpriteChanger.
            if (currentArmor >= 10)
            {
                graphicsContainer.BodySpriteRenderer.sprite = highSprite;
            }
            else
            {
                graphicsContainer.BodySpriteRenderer.sprite = midSprite;
            }
        }

    }

    private void TurretCast()
    {
        attributeController.AddAttributeValue("armor", new AttributeValue(-armorCost, 0));
    }
}
