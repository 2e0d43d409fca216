/*
 * Replaces the hero data's sprite with newSprite at start. From then on, each party hero reported
 * by the tooltip operator's change event is told to refresh its image.
 */
using UnityEngine;

public class EventShopSpriteChanger : MonoBehaviour
{
    [SerializeField] private Sprite newSprite;

    private HeroDataRework heroData;
    private TooltipAttributeOperator tooltipAttributeOperator;

    private void Awake()
    {
        heroData = gameObject.GetComponentPlugged<HeroDataRework>();
        tooltipAttributeOperator = gameObject.GetComponentPlugged<TooltipAttributeOperator>();
    }

    void Start()
    {
        heroData.Sprite = newSprite;
        tooltipAttributeOperator.OnPartyHeroChange += (partyHero) => { partyHero.RefreshImage(); };
    }
}
