/*
 * Sets the hero data's Petable flag whenever the tooltip operator reports a party hero. Indices 0,
 * 1 and 3 give true and other indices give false, while a missing hero or index -1 leaves the flag
 * unchanged.
 */
using UnityEngine;

public class ShopPetableChanger : MonoBehaviour
{
    private HeroDataRework heroData;
    private TooltipAttributeOperator tooltipAttributeOperator;

    private void Awake()
    {
        heroData = gameObject.GetComponentPlugged<HeroDataRework>();
        tooltipAttributeOperator = gameObject.GetComponentPlugged<TooltipAttributeOperator>();
    }

    private void Start()
    {
        tooltipAttributeOperator.OnPartyHeroChange += OnPartyHeroChange;
    }

    private void OnPartyHeroChange(PartyHero partyHero)
    {
        if (!partyHero || partyHero.Index == -1) return;
        heroData.Petable = partyHero.Index == 0 
                           || partyHero.Index == 1 
                           || partyHero.Index == 3;
    }
}
