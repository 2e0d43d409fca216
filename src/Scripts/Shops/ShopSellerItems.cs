/*
 * Runs a row of ShopItem cells whose stock lives in the list that ShopData.Instance.LockedItems
 * returns. FirstShop either clears old stock or restores saved items into cells, then fills the
 * rest with new random items or marks them sold. Reroll and GoldenReroll create a new item for
 * every cell. MakeTrade moves an item out of a cell for its full cost, then saves.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopSellerItems : ShopBaseCellOwner
{
    [SerializeField] private bool startingShop;
    [SerializeField] private ShopBaseCell sellPointRef;
    [SerializeField] private ShopItem[] cells;
    
    private List<ItemData> itemsRef = new List<ItemData>();

    private void Awake()
    {
        itemsRef = ShopData.Instance.LockedItems;
    }
    
    public override void MakeTrade(ShopBaseCell myCell, ShopBaseCell targetCell)
    {
        // An occupied target cell refuses the trade.
        if ((ItemData)targetCell.ShopData)
        {
            AudioMenuOpener.Play(Data.SoundType.Invalid);
            return;
        }

        ItemData itemData = (ItemData)myCell.ShopData;
        int goldReceived = itemData.Cost;
        int extraGold = 0;
        if (targetCell == sellPointRef)
        {
            // Integer division. For Cost 7, extraGold is 1 + 2 = 3, so the gold test passes with 4
            // gold. The charge on the next lines is the full 7.
            extraGold = 1 + goldReceived / 3;
        }
        if (ShopData.Instance.Gold < goldReceived - extraGold)
        {
            AudioMenuOpener.Play(Data.SoundType.Invalid);
            return;
        }

        ShopData.Instance.ChangeGold(-goldReceived);
        targetCell.SetData(itemData);
        myCell.SetData(null);
        // Bought items leave the stock list, so FirstShop will not restore them.
        itemsRef.Remove(itemData);

        if(targetCell != sellPointRef) AudioMenuOpener.Play(Data.SoundType.WeaponSwordConfirm);

        // Saves after every successful trade.
        WickedSaveManager.Instance.SaveAll();
    }

    public void FirstShop()
    {
        if (startingShop)
        {
            return;
        }
        // Shared by the loops below: filling continues from the first cell the restore step left
        // empty.
        int i = 0;
        // A fresh, unlocked shop that may refresh destroys its old item objects and starts empty.
        // Otherwise, saved items fill cells in order until either the items or the cells run out.
        if (!ShopData.Instance.ShopSave && !ShopData.Instance.Locked && ShopData.Instance.CanRefreshShop)
        {
            itemsRef.ForEach(x => Destroy(x.gameObject));
            itemsRef.Clear();
        }
        else
            while (i < itemsRef.Count && i < cells.Length)
            {
                cells[i].SetItem(itemsRef[i]);
                i++;
            }
        // Leftover cells get new random items only when there is no save and a refresh is allowed.
        // Otherwise they show as sold, so 2 saved items in 4 cells leave cells 2 and 3 sold.
        for (; i < cells.Length; i++)
        {
            if (!ShopData.Instance.ShopSave && ShopData.Instance.CanRefreshShop)
            {
                var item = Instantiate(ItemManager.Instance.GetRandomItem(), ShopData.Instance.transform);
                itemsRef.Add(item);
                cells[i].SetItem(item);
            }
            else
                cells[i].SetSold();
        }
    }

    public void Reroll()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            var item = Instantiate(ItemManager.Instance.GetRandomItem(), ShopData.Instance.transform);
            itemsRef.Add(item);
            cells[i].SetItem(item);
        }
    }

    public void GoldenReroll()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            // Like Reroll, but each cell's item comes from the "legendary" tier.
            var item = Instantiate(ItemManager.Instance.GetRandomOfTier("legendary"), ShopData.Instance.transform);
            itemsRef.Add(item);
            cells[i].SetItem(item);
        } 
    }
}
