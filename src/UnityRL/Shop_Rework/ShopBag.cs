/*
 * Keeps the player's bag of item cells and fills them from BagData. It also takes in objects
 * through three routes: the B hotkey, ReceivePartyItem and ReceiveItems. On the hotkey route it
 * reads the current selection from ShopPartyCellOwner, clears that selection and calls the
 * object's pointer-up handler. It then hands the object to the first empty bag cell. ReceiveItems
 * places the costliest items first and turns whatever does not fit into gold through ShopSellPoint
 * and ShopData.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopBag : ShopBaseCellOwner, IHotkeyObject
{
    public static ShopBag Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Refresh();
    }

    void Update()
    {
        // The hotkey acts only while the party owner has a selected object; with nothing selected,
        // pressing B does nothing.
        if (Input.GetKeyDown(KeyCode.B))
        {
            if (ShopPartyCellOwner.Instance.ObjectToTrigger)
            {
                HotkeyReceive();
            }
        }
    }

    void HotkeyReceive()
    {
        // Party items and shop items take the same path: the selection is cleared and pointer-up
        // is called before the move. Objects with neither component are ignored.
        GameObject selectedObject = ShopPartyCellOwner.Instance.ObjectToTrigger.gameObject;

        PartyItem partyItem = selectedObject.GetComponent<PartyItem>();
        if (partyItem)
        {
            ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(null);
            partyItem.OnPointerUp(null);
            ReceivePartyItem(selectedObject);
            return;
        }

        ShopItem shopItem = selectedObject.GetComponent<ShopItem>();
        if (shopItem)
        {
            ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(null);
            shopItem.OnPointerUp(null);
            ReceivePartyItem(selectedObject);
            return;
        }
    }

    [SerializeField] List<PartyItem> cells = new List<PartyItem>();


    public void Refresh()
    {
        // Cell i is bound to BagData slot i, so the serialized cell list needs at least as many
        // entries as BagData.BagItems.
        for (int i = 0; i < BagData.Instance.BagItems.Count; i++)
        {
            cells[i].SetList(BagData.Instance, i);
            var item = BagData.Instance.BagItems[i];
            cells[i].SetItem(item);
        }
    }

    /// <summary>
    /// Returns the first cell in list order whose ItemDataL is unset, or null when every cell holds
    /// an item.
    /// </summary>
    private PartyItem GetEmptySlot()
    {
        foreach (PartyItem cell in cells)
        {
            if (cell.ItemDataL)
                continue;
            return cell;
        }
        return null;
    }

    public bool ReceivePartyItem(GameObject incomingItem)
    {
        PartyItem emptySlot = GetEmptySlot();
        if (emptySlot == null)
        {
            // A full bag plays the error sound and returns false, leaving the incoming object
            // where it was.
            AudioMenuOpener.Play(Data.SoundType.OnError);
            return false;
        }

        emptySlot.FilterInteraction(incomingItem);
        return true;
    }

    public void ReceiveItems(List<ItemData> items)
    {
        // Sorts nulls to the end and the rest by Cost, highest first, so the most valuable items
        // get cells; costs 2, null, 5 become 5, 2, null.
        items.Sort((a, b) =>
        {
            if (!a) return 1;
            if (!b) return -1;
            return a.Cost < b.Cost ? 1 : -1;
        });

        // i is shared by both loops. The first stops at a null or at the first item with no free
        // cell, and the second sells from that same index on. With five items and three empty
        // cells, the three costliest are placed and the two cheapest are sold.
        int i = 0;
        for (; i < items.Count; i++)
        {
            if (!items[i])
                break;

            PartyItem emptyCell = null;
            foreach (PartyItem cell in cells)
            {
                if (cell.ItemDataL != null)
                    continue;
                emptyCell = cell;
                break;
            }
            if (!emptyCell)
                break;

            emptyCell.SetItem(items[i]);
        }

        for (; i < items.Count; i++)
        {
            if (!items[i])
                break;

            // Gold for an item that does not fit is the sell point's price for it.
            ShopData.Instance.ChangeGold(ShopSellPoint.Instance.ItemGoldOnSell(items[i]));
        }
    }

    public bool HotkeyCanReceive(GameObject selectedObject)
    {
        // A hotkey move needs a free cell and an object carrying a PartyItem or ShopItem, the same
        // two cases HotkeyReceive handles.
        if (GetEmptySlot() == null)
            return false;

        if (selectedObject.GetComponent<PartyItem>())
        {
            return true;
        }

        if (selectedObject.GetComponent<ShopItem>())
        {
            return true;
        }

        return false;
    }
}
