/*
 * Builds the item-pool screen. Each time it is enabled it throws away the old cells and gathers
 * the items from the four rarity lists in ItemManager. It drops consumables, decorations and
 * locked items, sorts the rest by rarity, and creates one cell per item. Each cell starts banned,
 * favored or neutral according to ItemManager's removed and favorited sets. Open loads the saved
 * pool status and Close saves it before rerolling the starting items, so changes made to the cells
 * take effect on the next roll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemPool : MonoBehaviour
{
    [SerializeField] private GameObject itemCell;
    [SerializeField] private GameObject panel;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private Button continueButton;
    [SerializeField] private GameObject cellsPanel;

    [SerializeField] public List<ItemCellPool> cells = new List<ItemCellPool>();
    [SerializeField] public TMP_Text title;
    [SerializeField] private RandomizeStartingItems randomizeItemsButton;

    /// <summary>
    /// Optional component on the same object; when it is missing, OnEnable returns before wiring
    /// scroll and navigation.
    /// </summary>
    ConnectSelectables connectSelectables;

    void Awake()
    {
        connectSelectables = GetComponent<ConnectSelectables>();
    }
    void OnEnable()
    {
        // Destroy only takes effect at the end of the frame, so the old children still exist
        // during this call; clearing the list keeps only the new cells tracked.
        foreach (Transform child in cellsPanel.transform)
            Destroy(child.gameObject);
        cells.Clear();

        List<ItemData> itemList = new List<ItemData>();
        itemList.AddRange(ItemManager.Instance.itemListCommon);
        itemList.AddRange(ItemManager.Instance.itemListRare);
        itemList.AddRange(ItemManager.Instance.itemListEpic);
        itemList.AddRange(ItemManager.Instance.itemListLegendary);

        // The rarity check is a case-insensitive prefix test, so any rarity beginning with
        // "consumable" is removed.
        itemList.RemoveAll(x=>x.Rarity.ToLower().StartsWith("consumable"));
        itemList.RemoveAll(x => x.IsDecoration);
        itemList.RemoveAll(x => ItemManager.Instance.IsItemLocked(x));
        
        // Sorting descending on a bool puts true first, and each ThenBy only breaks ties. For
        // example, Epic, Common, Rare becomes Common, Rare, Epic. Rarities matching none of the
        // four prefixes end up last.
        foreach (ItemData item in itemList.OrderByDescending(_item => _item.Rarity.ToLower().StartsWith("common")).ThenByDescending(_item => _item.Rarity.ToLower().StartsWith("rare")).ThenByDescending(_item => _item.Rarity.ToLower().StartsWith("epic")).ThenByDescending(_item => _item.Rarity.ToLower().StartsWith("legendary")).ToList())
        {
            // Banned is checked first, so an item that is in both sets shows as banned.
            AddItem(item,
                ItemManager.Instance.removedItems.Contains(item)
                    ? itemPoolState.banned
                    : ItemManager.Instance.favoritedItems.Contains(item)
                        ? itemPoolState.favored
                        : itemPoolState.neutral);
        }
        title.text = LeanLocalization.GetTranslationText("ItemsPool");
        // Without ConnectSelectables the braces below are skipped, so the scroll hookup and the
        // continue-button navigation are left unset.
        if(!connectSelectables)return;
        {
            cells.ForEach(x=>x.GetComponent<ScrollButtonSelector>().ScrollRect = scrollRect);
            // The pair returned for the cell list becomes the continue button's up and down
            // targets.
            var (navUp, navDown) = connectSelectables.Connect(cells.Select(x=>x.GetComponent<Selectable>()).ToList(), 12);
            // Navigation is a struct, so it is copied, edited and written back for the change to
            // apply.
            var nav = continueButton.navigation;
            nav.selectOnUp = navUp;
            nav.selectOnDown = navDown;
            continueButton.navigation = nav;
        }
    }

    public void Open()
    {
        panel.SetActive(true);
        ItemManager.Instance.LoadItemPoolStatus();
    }

    public void Close()
    {
        panel.SetActive(false);
        ItemManager.Instance.SaveItemPoolStatus();
        randomizeItemsButton.RandomizeItems();
    }

    public void AddItem(ItemData _item, itemPoolState _state)
    {
        // The component is searched in children, so it may sit on the prefab root or below it; the
        // back-reference lets the cell reach this pool.
        GameObject go = Instantiate(itemCell, cellsPanel.transform);
        ItemCellPool cell = go.GetComponentInChildren<ItemCellPool>();
        cell.Setup(_item);
        cell.SetState(_state);
        cell.pool = this;
        cells.Add(cell);
    }

    /// <summary>
    /// Basic items are never touched. If every non-basic cell is banned, all are set neutral;
    /// otherwise all are banned. For example, two banned cells and one neutral cell all become
    /// banned, and a second press makes them neutral. With no non-basic cells nothing happens.
    /// </summary>
    public void ToggleBanButton()
    {
        bool allBanned = true;
        foreach (var item in cells)
        {
            if (!item.data.IsBasic)
            {
                if (item.state != itemPoolState.banned)
                {
                    allBanned = false;
                    break;
                }
            }
        }

        foreach (var item in cells)
        {
            if (!item.data.IsBasic)
            {
                if (allBanned) item.SetNeutral();
                else item.SetBan();
            }
        }
    }
}
