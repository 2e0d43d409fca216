/*
 * Lets the player mark an item in the item pool screen as favorite, banned or neutral. Setup shows
 * the item's sprite and rarity border and gives basic items a dimmed look with a basic marker.
 * Toggle picks the next state, and SetState routes it to SetFavorite, SetBan or SetNeutral. Each
 * of these updates ItemManager's favoritedItems and removedItems lists and the cell's visuals. The
 * pointer and ITooltipHaver methods show the item's localized tooltip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;
using Lean.Localization;

public class ItemCellPool : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ITooltipHaver
{
    [SerializeField] private Image icon;
    [SerializeField] private Image bg;
    [SerializeField] private Image selectedPointer;
    [SerializeField] private Image selectedButton;
    [SerializeField] private Sprite bannedIcon;
    [SerializeField] private Sprite favoritedIcon;
    [SerializeField] private Sprite basicIcon;
    [SerializeField] private Image statusIcon;

    public ItemPool pool;
    public itemPoolState state;
    /// <summary>
    /// Must be set by Setup before Toggle or the tooltip methods run, since they read it without
    /// checks.
    /// </summary>
    public ItemData data;

    /// <summary>
    /// Sets no state: state keeps its current value, and the ItemManager lists are not touched
    /// here.
    /// </summary>
    public void Setup(ItemData _item)
    {
        if (_item)
        {
            data = _item;
            icon.sprite = _item.Sprite;
            bg.sprite = ItemManager.Instance.RarityStringToSpriteBorder(_item.Rarity.ToLower());
            if (_item.IsBasic)
            {
                // Basic items are drawn at 0.8 alpha with a black button; SetFavorite restores
                // full white, and SetNeutral reapplies this look.
                var _color = new Color(Color.white.r, Color.white.g, Color.white.b, 0.8f);
                selectedButton.color = new Color(Color.black.r, Color.black.g, Color.black.b, 1f); ;
                bg.color = _color;
                icon.color = _color;

                statusIcon.enabled = true;
                statusIcon.sprite = basicIcon;
            }
        }
        pool = FindObjectOfType<ItemPool>();
    }

    public void Toggle()
    {
        if (this.data.IsBasic)
        {
            // Only rare or epic items, matched as exact lowercase strings, can become favorite,
            // and only from the enum's zero state. Any other case sends basic items to neutral.
            SetState((state == 0 && (this.data.Rarity == "rare" || this.data.Rarity == "epic")) ? itemPoolState.favorite : itemPoolState.neutral);
        }
        else
        {
            // Non-basic items follow the same favorite rule, and otherwise go from banned to
            // neutral, or from any other state to banned.
            SetState((state == 0 && (this.data.Rarity == "rare" || this.data.Rarity == "epic")) ? itemPoolState.favorite :
                (state == itemPoolState.banned) ? itemPoolState.neutral : itemPoolState.banned);
        }
    }

    public void SetFavorite()
    {
        // Favorite and banned exclude each other, so the item leaves removedItems first.
        ItemManager.Instance.removedItems.Remove(data);

        if (!ItemManager.Instance.favoritedItems.Contains(data))
            ItemManager.Instance.favoritedItems.Add(data);

        selectedPointer.enabled = true;
        selectedButton.color = Color.green;

        if (this.data.IsBasic)
        {
            bg.color = UnityEngine.Color.white;
            icon.color = UnityEngine.Color.white;
        }

        statusIcon.enabled = true;
        statusIcon.sprite = favoritedIcon;

        state = itemPoolState.favorite;

    }

    public void SetBan()
    {
        if (!ItemManager.Instance.removedItems.Contains(data))
            ItemManager.Instance.removedItems.Add(data);

        ItemManager.Instance.favoritedItems.Remove(data);
        
        selectedPointer.enabled = true;
        selectedButton.color = Color.red;

        statusIcon.enabled = true;
        statusIcon.sprite = bannedIcon;
        state = itemPoolState.banned;
    }

    public void SetNeutral()
    {
        // A neutral item is in neither list.
        ItemManager.Instance.removedItems.Remove(data);
        ItemManager.Instance.favoritedItems.Remove(data);

        selectedButton.color = UnityEngine.Color.white;

        if (this.data.IsBasic)
        {

            var _color = new Color(Color.white.r, Color.white.g, Color.white.b, 0.8f);
            selectedButton.color = new Color(Color.black.r, Color.black.g, Color.black.b, 1f); ;
            bg.color = _color;
            icon.color = _color;

            statusIcon.enabled = true;
            statusIcon.sprite = basicIcon;
        }
        else
        {
            // Non-basic neutral cells show no marker.
            selectedPointer.enabled = false;
            statusIcon.enabled = false;
        }

        state = itemPoolState.neutral;
    }

    public void SetState(itemPoolState _state)
    {
        state = _state;

        // Basic items can never be banned; a ban request becomes neutral.
        if (this.data.IsBasic && _state == itemPoolState.banned)
            state = itemPoolState.neutral;

        switch (state)
        {
            case itemPoolState.neutral:
                SetNeutral();
                break;
            case itemPoolState.favorite:
                SetFavorite();
                break;
            case itemPoolState.banned:
                SetBan(); 
                break;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The title is the localized "itemTitle_" text wrapped in a rich-text color tag with the
        // rarity's hex. In the "itemDesc_" text, literal backslash-n pairs become real line
        // breaks.
        TooltipManager.Instance.SetUpTooltipItem(data, "<color=" + ColorManager.Instance.GetKeyHex(data.Rarity.ToLower()) + ">" + LeanLocalization.GetTranslationText("itemTitle_" + data.Name) + "</color>", null, null, LeanLocalization.GetTranslationText("itemDesc_" + data.Name).Replace(@"\n", "\n"), null);
        AudioMenuOpener.Play(Data.SoundType.Select);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance?.End();
    }

    public void ShowTooltip()
    {
        // Controller path: positions the tooltip at the cell, then builds the same content as
        // OnPointerEnter, without the sound.
        TooltipManager.SetControllerPosition(transform.position);
        TooltipManager.Instance.SetUpTooltipItem(data, "<color=" + ColorManager.Instance.GetKeyHex(data.Rarity.ToLower()) + ">" + LeanLocalization.GetTranslationText("itemTitle_" + data.Name) + "</color>", null, null, LeanLocalization.GetTranslationText("itemDesc_" + data.Name).Replace(@"\n", "\n"), null);
    }

    public void HideTooltip()
    {
        TooltipManager.Instance?.End();
    }
}
