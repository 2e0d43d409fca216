/*
 * Enables the shop's play button once a hero has been bought. Until then it sets the button, its
 * tooltip, the random-hero picker and the prompt text from the JustKingRun player preference.
 */
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopPlayButtonEnabler : MonoBehaviour
{
    [SerializeField]
    private Button button;

    [SerializeField]
    private PartyHero[] heroes;

    [SerializeField]
    private TranslatedTooltip tooltip;

    [SerializeField]
    private TMP_Text text;

    [SerializeField]
    private GameObject pickRandomHero;

    [SerializeField]
    private ShopFirstPurchaseText pickYourHeroText;

    /// <summary>
    /// Once this is true, UpdateStateBasedOnPlayerPrefs leaves the button alone.
    /// </summary>
    public bool heroBuyed;

    private void Start()
    {
        PartyHero[] array = heroes;
        foreach (PartyHero partyHero in array)
        {
            partyHero.OnBuyHero += delegate
            {
                button.interactable = true;
                text.color = Color.white;
                tooltip.enabled = false;
                heroBuyed = true;
            };
        }
        UpdateStateBasedOnPlayerPrefs();
    }

    public void UpdateStateBasedOnPlayerPrefs()
    {
        if (!heroBuyed)
        {
            // JustKingRun set to 1 allows starting without a hero, so the button is enabled and
            // the picker hidden. Any other value, including a missing key read as 0, disables the
            // button and asks the player to pick a hero.
            if (PlayerPrefs.GetInt("JustKingRun") == 1)
            {
                button.interactable = true;
                tooltip.enabled = false;
                pickRandomHero.SetActive(value: false);
                pickYourHeroText.TextToAdventure();
            }
            else
            {
                button.interactable = false;
                tooltip.enabled = true;
                pickRandomHero.SetActive(value: true);
                pickYourHeroText.PickYourHero();
            }
        }
    }
}
