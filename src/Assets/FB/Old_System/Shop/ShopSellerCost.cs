/*
 * Writes a cell's price label whenever the cell changes: an item's own cost, a flat 3 for any
 * hero, or the localized "Sold!" text when the cell is empty.
 */
using UnityEngine;
using TMPro;
using Lean.Localization;

public class ShopSellerCost : MonoBehaviour
{
    [SerializeField] private ShopBaseCell cell;

    [SerializeField] private TMP_Text costText;
    public bool IsLocked = false;

    private void Awake()
    {
        if (!cell) return;

        cell.OnCellChanged += ChangeText;
    }

    private void ChangeText(ShopBaseCell changedCell)
    {
        if (cell.ShopData is ItemData)
        {
            ItemData data = (ItemData)cell.ShopData;
            costText.text = data.Cost.ToString() + "¢";
        }
        else if (cell.ShopData is HeroDataRework)
        {
            // Heroes are priced at 3, matching costOfHero in ShopSellerHeroes.
            costText.text = 3.ToString() + "¢";
        }
        else
        {
            costText.text = LeanLocalization.GetTranslationText("Sold!");
        }
    }

    /// <summary>
    /// SetCost and SetSold set the label directly, apart from any cell event.
    /// </summary>
    public void SetCost(int value)
    {
        costText.text = value.ToString() + "¢";
    }

    public void SetSold()
    {
        costText.text = LeanLocalization.GetTranslationText("Sold!");
    }
}
