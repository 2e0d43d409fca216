/*
 * Switches the shop prompt between asking the player to pick a first hero and pointing to the
 * adventure, moving to the latter as soon as any listed hero is bought.
 */
using Lean.Localization;
using TMPro;
using UnityEngine;

public class ShopFirstPurchaseText : MonoBehaviour
{
    [SerializeField]
    private TMP_Text text;

    [SerializeField]
    private PartyHero[] heroes;

    private void Start()
    {
        PartyHero[] array = heroes;
        foreach (PartyHero partyHero in array)
        {
            partyHero.OnBuyHero += delegate
            {
                TextToAdventure();
            };
        }
    }

    public void TextToAdventure()
    {
        text.text = LeanLocalization.GetTranslationText("ToAdventure");
    }

    public void PickYourHero()
    {
        text.text = LeanLocalization.GetTranslationText("PickYourFirstHero");
    }
}
