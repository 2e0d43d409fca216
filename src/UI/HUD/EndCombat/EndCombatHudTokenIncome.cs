/*
 * Shows a synergy token reward: an income line with the gained amount in colorCode, the total
 * count, and a token sprite that can be tinted and scaled. Hovering shows a tooltip saying what
 * the token is used for. The token name drives both the localization keys and the tooltip colors,
 * so SetTokenName should run before SetTokenIncome and before any hover.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Lean.Localization;
using UnityEngine.UI;

public class EndCombatHudTokenIncome : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    TextMeshProUGUI tokenTextIncome;
    [SerializeField]
    TextMeshProUGUI tokenTextTotal;
    [SerializeField]
    Image itemImage;
    [SerializeField]
    Sprite defaultItemSprite;
    [SerializeField]
    string tokenName;
    [SerializeField]
    string colorCode = "#2f5";

    public void SetTokenIncome(int _token)
    {
        // For tokenName "fire" and 3, the text is the translations of "synergyName_fire" and
        // "Token", followed by " +3" inside the color tag. The space before the number sits inside
        // the tag.
        tokenTextIncome.text = LeanLocalization.GetTranslationText("synergyName_" + tokenName) + " " + LeanLocalization.GetTranslationText("Token")
            + "<color=" + colorCode + ">" + " +" + _token + "</color>";
    }
    
    public void SetTokenTotal(int _token)
    {
        tokenTextTotal.text = _token.ToString();
    }

    public void SetTokenName(string _tokenName)
    {
        this.tokenName = _tokenName;
    }

    public void SetSpriteColor(Color _color)
    {
        itemImage.color = _color;
    }
    public void SetSpriteScale(float _size)
    {
        // The same factor applies on all three axes, and 1 means no scaling.
        itemImage.transform.localScale = new Vector3(_size, _size, _size);
    }

    public void SwapTokenSprite(Sprite _targetItemImage)
    {
        // A null sprite falls back to defaultItemSprite.
        if (_targetItemImage)
        {
            itemImage.sprite = _targetItemImage;
        }
        else
        {
            itemImage.sprite = defaultItemSprite;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The localized prefix first passes through ReplaceColorTags. It is followed by the
        // synergy name in the token's key color, then the localized suffix.
        string description = ColorManager.Instance.ReplaceColorTags(LeanLocalization.GetTranslationText("YouCanUseitToLevelUp")) + " "
            + "<color=" + ColorManager.Instance.GetKeyHex(tokenName) + ">" + LeanLocalization.GetTranslationText("synergyName_" + tokenName) + "</color>" + " "
            + LeanLocalization.GetTranslationText("YouCanUseitToLevelUpSufix");

        // The title is the synergy name between dashes, tinted by the token's key color.
        TooltipManager.Instance.SetUp("" + new ColoredText("- " + LeanLocalization.GetTranslationText("synergyName_" + tokenName) + " -", ColorManager.Instance.GetKeyColor(tokenName)), "", "", description);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnDrop(PointerEventData eventData)
    {

    }


}
