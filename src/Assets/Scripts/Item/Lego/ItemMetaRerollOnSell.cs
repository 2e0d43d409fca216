/*
 * When sold, rerolls the shop if a seller exists, then swaps each eligible bag item for a newly
 * created random one of the same kind. The sold item's slot is emptied. Decorations, non-basic
 * consumables and unique items are kept. Consumables draw from food, and others draw from their
 * own rarity tier. The old item is passed to the draw in a one-element list, and the shop bag is
 * refreshed afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemMetaRerollOnSell : OnSellBehaviour
{
    [SerializeField] private FXEffect effect;
    public override void Sell(ItemData itemData)
    {
        var shopSeller = ShopSellerController.Instance;
        if (shopSeller) shopSeller.RerollDirect();

        var manager = ItemManager.Instance;
        var bagData = BagData.Instance;

        if (!bagData || !manager) return;

        for (int i = 0; i < bagData.BagItems.Count; i++)
        {
            var bagItem = bagData.BagItems[i];
            if (!bagItem) continue;
            if (bagItem == itemData)
            {
                // The sold item is only taken out of its slot here, not destroyed.
                bagData.SetItemInIndex(null, i);
                continue;
            }
            if (bagItem.IsDecoration || (bagItem.IsConsumable && !bagItem.IsBasicConsumable) 
                || bagItem.Rarity == "unique") continue;

            var newItem = Instantiate(bagItem.IsConsumable ? manager.GetRandomFood(new List<ItemData>()
                {
                    bagItem
                }) : manager.GetRandomOfTier(bagItem.Rarity, new List<ItemData>()
                {
                    bagItem
                }),bagData.ItemHolder);
            
            bagData.SetItemInIndex(newItem, i);
            // The old item is destroyed only after its replacement is in the slot.
            Destroy(bagItem.gameObject);
        }
        
        var shopBag = ShopBag.Instance;
        if (shopBag) shopBag.Refresh();
        effect.Activate();
    }
}
