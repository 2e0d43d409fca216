/*
 * A grid cell of the item compendium. It shows an item's icon and rarity frame or a locked
 * placeholder, highlights itself on hover or focus, and fills the shared tooltip with the item's
 * localized title and description. Only one cell is highlighted at a time, because selecting goes
 * through the controller's SelectedCell.
 */
using System;
using Data;
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CompendiumCell : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ITooltipHaver
{
    [SerializeField] private Image icon;
    [SerializeField] private Image bg;
    [SerializeField] private Image selectedPointer;
    [SerializeField] private Image selectedButton;
    [SerializeField] private bool isSelected;

    [SerializeField] private Sprite lockedSprite;
    [SerializeField] private Sprite lockedBg;

    [SerializeField] private Color hiddenColor;

    [SerializeField] private bool canBeSelected = false;

    ItemData data;

    /// <summary>
    /// A null item shows the locked sprites and leaves data unset, so the tooltip shows the locked
    /// text. Every cell starts gray and unselected.
    /// </summary>
    public void Setup(ItemData _item)
    {
        bg.color = Color.gray;
        
        if (_item)
        {
            data = _item;
            icon.sprite = _item.Sprite;
            bg.sprite = ItemManager.Instance.RarityStringToSpriteBorder(_item.Rarity);
            selectedPointer.enabled = false;
            selectedButton.color = hiddenColor;
        }
        else
        {
            icon.sprite = lockedSprite;
            bg.sprite = lockedBg;
            selectedPointer.enabled = false;
            selectedButton.color = hiddenColor;
        }
    }

    /// <summary>
    /// Deselects the previously selected cell before taking its place, so at most one cell is
    /// highlighted.
    /// </summary>
    public void Select()
    {
        if (CompendiumController.Instance.SelectedCell)
        {
            CompendiumController.Instance.SelectedCell.Deselect();
        }

        CompendiumController.Instance.SelectedCell = this;

        selectedPointer.enabled = true;
        selectedButton.color = Color.white;
        bg.color = Color.white;
    }

    /// <summary>
    /// Returns the cell to its resting look; it does not clear the controller's SelectedCell.
    /// </summary>
    public void Deselect()
    {
        selectedPointer.enabled = false;
        selectedButton.color = hiddenColor;
        bg.color = Color.gray;
    }

    /// <summary>
    /// The title is the localized "itemTitle_" key wrapped in a color tag chosen by the item's
    /// rarity. Literal \n sequences in the description become line breaks.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        Select();
        if (data)
            TooltipManager.Instance.SetUpTooltipItem(data, "<color=" + ColorManager.Instance.GetKeyHex(data.Rarity.ToLower()) + ">" + LeanLocalization.GetTranslationText("itemTitle_" + data.Name) + "</color>", null, null,
                $"{LeanLocalization.GetTranslationText("itemDesc_" + data.Name).Replace("\\n", "\n")}");
        else
            TooltipManager.Instance.SetUpTooltipItem(null, $"{LeanLocalization.GetTranslationText("This item is locked")}", null, null,
                $"{LeanLocalization.GetTranslationText("You can unlock this item performing challenges.")}");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
            Deselect();

        TooltipManager.Instance.End();
    }

    /// <summary>
    /// Same tooltip as on hover, but it first anchors the tooltip at this cell's position, since no
    /// pointer supplies one.
    /// </summary>
    public void ShowTooltip()
    {
        Select();
        TooltipManager.SetControllerPosition(transform.position);
        if (data)
            TooltipManager.Instance.SetUpTooltipItem(data, "<color=" + ColorManager.Instance.GetKeyHex(data.Rarity.ToLower()) + ">" + LeanLocalization.GetTranslationText("itemTitle_" + data.Name) + "</color>", null, null,
                $"{LeanLocalization.GetTranslationText("itemDesc_" + data.Name).Replace("\\n", "\n")}");
        else
            TooltipManager.Instance.SetUpTooltipItem(null, $"{LeanLocalization.GetTranslationText("This item is locked")}", null, null,
                $"{LeanLocalization.GetTranslationText("You can unlock this item performing challenges.")}");
    }

    public void HideTooltip()
    {
        Deselect();
        TooltipManager.Instance.End();
    }
}
