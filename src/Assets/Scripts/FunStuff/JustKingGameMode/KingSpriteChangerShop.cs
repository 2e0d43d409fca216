/*
 * Applies the same skin choice as the in-run sprite changer to the shop's HeroDataRework sprite
 * (Xmas first, then the JustKingRunVictory skin), then refreshes the currently shown PartyHero
 * image. Trigger is public, so it can be run again, and Start also makes each hero change refresh
 * its image.
 */
using UnityEngine;

public class KingSpriteChangerShop : MonoBehaviour
{
    [SerializeField] private Sprite xmasSkin;
    [SerializeField] private Sprite jkjkSkin;

    private HeroDataRework heroData;
    private TooltipAttributeOperator tooltipAttributeOperator;

    private void Awake()
    {
        heroData = gameObject.GetComponentPlugged<HeroDataRework>();
        tooltipAttributeOperator = gameObject.GetComponentPlugged<TooltipAttributeOperator>();
    }

    private void Start()
    {
        Trigger();
        // Subscribed after the first Trigger, and nothing shown removes this handler.
        tooltipAttributeOperator.OnPartyHeroChange += (partyHero) => partyHero.RefreshImage();
    }

    public void Trigger()
    {
        if (PlayerPrefs.GetInt("XmasEvent", 0) == 1)
        {
            heroData.Sprite = xmasSkin;
        }
        else if (FunStuffProgression.JustKingRunVictory)
        {
            heroData.Sprite = jkjkSkin;
        }

        // The image is refreshed even when neither condition holds and the sprite is unchanged.
        PartyHero currentPartyHero = tooltipAttributeOperator.CurrentPartyHero;
        if (currentPartyHero)
        {
            currentPartyHero.RefreshImage();
        }
    }
}
