/*
 * Swaps a hero's sprite for the one matching its party slot once the hero reaches levelUnlock,
 * then asks the slot to refresh its image. Level changes and party-slot changes both feed
 * ChangeSprite, which needs both values set.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopSpriteChanger : MonoBehaviour
{
    [SerializeField] private List<Sprite> sprites = new List<Sprite> { null, null, null, null };
    [SerializeField] private int levelUnlock = 3;
    private EntityController entityController;
    private HeroDataRework heroData;
    private TooltipAttributeOperator tooltipAttributeOperator;
    private Sprite originalSprite;
    private PartyHero partyHero;
    private int currentLevel = -1;
    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        heroData = gameObject.GetComponentPlugged<HeroDataRework>();
        tooltipAttributeOperator = gameObject.GetComponentPlugged<TooltipAttributeOperator>();
        originalSprite = heroData.Sprite;
    }
    private void Start()
    {
        // Applies the current level first, since the event only reports later changes.
        OnLevelChange(heroData.Level);
        heroData.OnLevelChange += OnLevelChange;
        tooltipAttributeOperator.OnPartyHeroChange += OnPartyHeroChange;
    }

    private void OnPartyHeroChange(PartyHero partyHero)
    {
        this.partyHero = partyHero;
        ChangeSprite();
    }
    private void OnLevelChange(int level)
    {
        currentLevel = level;
        ChangeSprite();
    }

    private void ChangeSprite()
    {
        if (partyHero == null) return;
        // With levelUnlock 3, level 2 changes nothing; at level 3 a hero in slot 1 gets
        // sprites[1]. Slot -1 or any slot beyond the list is skipped.
        if (currentLevel < levelUnlock) return;
        if (partyHero.Index == -1 || partyHero.Index >= sprites.Count) return;
        heroData.Sprite = sprites[partyHero.Index];
        partyHero.RefreshImage();
    }
}
