/*
 * Swaps a hero's sprite according to which breakpoint band an attribute's value falls in, then
 * refreshes the shown PartyHero. Nothing changes until TooltipAttributeOperator reports a
 * PartyHero. After that, each change of the watched attribute redraws the sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopAttributeSpriteChanger : MonoBehaviour
{
    [SerializeField] private string attName = "armor";
    /// <summary>
    /// Thresholds in ascending order; sprites needs one entry per breakpoint.
    /// </summary>
    [SerializeField] private List<float> breakpoints = new List<float>() { 0, 2, 10 };
    [SerializeField] private List<Sprite> sprites = new List<Sprite>();

    private AttributeController attributeController;
    private TooltipAttributeOperator tooltipAttributeOperator;
    private PartyHero partyHero;
    private HeroDataRework heroData;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        heroData = gameObject.GetComponentPlugged<HeroDataRework>();
        tooltipAttributeOperator = gameObject.GetComponentPlugged<TooltipAttributeOperator>();

    }

    private void Start()
    {
        attributeController.OnAttributeChange += AttChange;
        tooltipAttributeOperator.OnPartyHeroChange += OnPartyHeroChange;
    }

    private void OnPartyHeroChange(PartyHero partyHero)
    {
        this.partyHero = partyHero;
        ChangeSprite();
    }

    private void AttChange(string attKey)
    {
        if (attName != attKey) return;

        ChangeSprite();
    }

    private void ChangeSprite()
    {
        if (!partyHero) return;


        var attValue = attributeController.GetAttribute(attName).Value;
        // Finds the first breakpoint above the value and uses the sprite before it. With {0, 2,
        // 10}: a value of 1 stops at i = 1 (sprite 0), 5 stops at i = 2 (sprite 1), and 12 runs
        // out at i = 3 (sprite 2). breakpoints[0] is never compared, so values below it also get
        // sprite 0.
        int i = 1;
        for (; i < breakpoints.Count; i++)
        {
            if (breakpoints[i] > attValue) break;
        }
        heroData.Sprite = sprites[i - 1];
        partyHero.RefreshImage();
    }
}
