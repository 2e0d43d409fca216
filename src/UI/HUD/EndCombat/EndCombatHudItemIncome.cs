/*
 * Shows one item reward after combat: a name label colored by the item's rarity, the item and
 * rarity background sprites, and an item tooltip on hover. SetItemData sets both the item used by
 * the tooltip and the color used by SetName. It therefore has to run before SetName and before any
 * hover.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Lean.Localization;
using UnityEngine.UI;

/*
    This class contains the information that has been awarded to the player after their victory.
    It currently displays the item that was awarded to them.
*/

public class EndCombatHudItemIncome : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    TextMeshProUGUI itemName;
    [SerializeField]
    Image itemImage;
    [SerializeField]
    Image itemImageBg;
    [SerializeField]
    Sprite defaultItemSprite;
    [SerializeField]
    Sprite defaultItemSpriteBg;
    [SerializeField]
    public string colorCode = "#a3c";

    ItemData ItemDataL = null;

    public void SetName(string _name)
    {
        // The color is read at call time, so a later SetItemData does not recolor text already
        // set.
        itemName.text = "<color=" + colorCode + ">" + _name + "</color>";
    }

    public void SetItemData(ItemData _item)
    {
        colorCode = ColorManager.Instance.GetKeyHex(_item.Rarity);

        ItemDataL = _item;
    }

    public void SwapItemSprite(Sprite _targetItemImage, Sprite _raritySprite)
    {
        itemImage.sprite = _targetItemImage;
        itemImageBg.sprite = _raritySprite;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Needs ItemDataL set by SetItemData first.
        string fliped_description = ItemDataL.DescriptionText;
        string refineText = "";

        if (ItemDataL.Refine > 0)
        {
            refineText = " +" + ItemDataL.Refine;
        }

        // The title is the localized "itemTitle_<Name>" plus " +N" when refined, in the rarity
        // color, and the body uses "itemDesc_<Name>".
        TooltipManager.Instance.SetUpTooltipItem(ItemDataL,
            "" + new ColoredText(LeanLocalization.GetTranslationText("itemTitle_" + ItemDataL.Name) +
            refineText,
            ItemManager.Instance.RarityStringToColor(ItemDataL.Rarity)),
            "",
            fliped_description,
            LeanLocalization.GetTranslationText("itemDesc_" + ItemDataL.Name));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnDrop(PointerEventData eventData)
    {

    }
}
