/*
 * Applies an item's refine upgrades to its effects. Each item effect whose group and attribute key
 * match an entry in upgradeValues has that entry's value added, or subtracted when reverse is set.
 * The level counter moves separately through IncreaseRefineLevelOnly, which also copies it into
 * the "refine" attribute.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using Data;

public class RefineController : MonoBehaviour
{
    public List<ItemAux> upgradeValues = new List<ItemAux>();

    private ItemData itemData;
    private AttributeController attributeController;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        itemData = gameObject.GetComponentPlugged<ItemData>();
    }

    /// <summary>
    /// Calls EquipItem with true, shifts the effect values, then calls EquipItem with false. It
    /// passes isLoad as true, so only the effect values change and the Refine level stays as it
    /// was.
    /// </summary>
    public ItemData RefineAndReequip(EntityController hero, bool reverse = false)
    {
        itemData.EquipItem(hero, true);
        RefineItem(true, reverse);
        itemData.EquipItem(hero, false);
        return itemData;
    }

    /// <summary>
    /// For example, a total max level of 5 with Refine at 2 leaves 3.
    /// </summary>
    public int RefineRemaining()
    {
        return itemData.GetTotalMaxLevel() - itemData.Refine;
    }

    public ItemData RefineItem(bool isLoad = false, bool reverse = false)
    {
        foreach (var effect in itemData.itemEffects)
        {
            // Only the first upgrade that matches both the group and the attribute key is applied.
            // Effects with no match keep their value.
            var upgrade = upgradeValues.Find(x => x.Group == effect.Group && x.Attribute.Key == effect.Attribute.Key);
            if (upgrade == null)
                continue;

            if (reverse)
                effect.Attribute.Value -= upgrade.Attribute.Value;
            else
                effect.Attribute.Value += upgrade.Attribute.Value;
        }

        // With isLoad set, only the values change; the level and the "refine" attribute are left
        // alone.
        if (!isLoad)
        {
            IncreaseRefineLevelOnly(reverse);
        }

        return null;
    }

    public void IncreaseRefineLevelOnly(bool reverse = false)
    {
        if (reverse)
            itemData.Refine--;
        else
            itemData.Refine++;

        // Writes the new level into the "refine" attribute, with 0 as the second component.
        attributeController.SetAttribute("refine", new AttributeValue(itemData.Refine, 0f));
    }
}
