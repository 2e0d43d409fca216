/*
 * Shows a hero who joined after combat. It has a name-and-level label, a portrait that falls back
 * to a default sprite, a tier badge chosen from the level, and a hover tooltip colored by the
 * hero's name. Each setter stores its value and rebuilds the label, so they can be called in any
 * order.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Lean.Localization;
using UnityEngine.UI;

public class EndCombatHudHeroIncome : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    TextMeshProUGUI heroTextIncome;
    [SerializeField]
    Image heroSprite;
    [SerializeField]
    Image heroTier;
    [SerializeField]
    Sprite defaultItemSprite;
    [SerializeField]
    Sprite[] tiers;
    [SerializeField]
    string heroName;
    [SerializeField]
    string heroLevel;

    public void SetHeroLevel(string _level)
    {
        heroLevel = _level;

        // Only "1", "2" and "3" pick tiers[0] to tiers[2]. Any other string is still stored and
        // shown in the label, but the badge sprite stays as it was.
        switch (_level)
        {
            case "1":
                heroTier.sprite = tiers[0];
                break;
            case "2":
                heroTier.sprite = tiers[1];
                break;
            case "3":
                heroTier.sprite = tiers[2];
                break;
        }

        UpdateInfo();
    }

    public void SetHeroName(string _heroName)
    {
        heroName = _heroName;
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        // A name "Knight" and level "2" give "Knight LV.2".
        heroTextIncome.text = heroName + " " + "LV." + heroLevel;
    }

    public void SwapHeroSprite(Sprite _targetItemImage)
    {
        if (_targetItemImage)
        {
            heroSprite.sprite = _targetItemImage;
        }
        else
        {
            heroSprite.sprite = defaultItemSprite;
        }
        UpdateInfo();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The description reuses the label text, wrapped in the color keyed by the hero name,
        // followed by the localized "joined the party!".
        string description = "<color=" + ColorManager.Instance.GetKeyHex(heroName) + ">" + heroTextIncome.text + "</color>" + " "
            + LeanLocalization.GetTranslationText("joined the party!");
        
        // The title's localization key is the name lowercased with spaces removed, so "Dark
        // Knight" looks up "darkknight".
        TooltipManager.Instance.SetUp("" + new ColoredText("- " + LeanLocalization.GetTranslationText(heroName.ToLower().Replace(" ","")) + " -", ColorManager.Instance.GetKeyColor(heroName)), "", "", description);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnDrop(PointerEventData eventData)
    {

    }
}
