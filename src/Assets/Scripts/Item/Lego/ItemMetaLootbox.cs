/*
 * When sold, rolls one of three random bundles of items, creates each one under the bag's item
 * holder and tries to place it in the bag. An item that does not fit is turned into its sell value
 * in gold and destroyed. The shop bag view is refreshed afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemMetaLootbox : OnSellBehaviour
{
    [SerializeField] private AudioClip lootboxSfx;
    public override void Sell(ItemData itemData)
    {
        var manager = ItemManager.Instance;
        var bagData = BagData.Instance;

        if (!bagData || !manager) return;
        var rng = Random.value;
        // rng up to 0.1 gives bundle 0 (about 10%), up to 0.4 gives bundle 1 (about 30%), and
        // above that gives bundle 2. For example, 0.25 gives bundle 1.
        var choice = rng <= 0.1f ? 0 : rng <= 0.4f ? 1 : 2;

        var itemsToAdd = new List<ItemData>();
        // The sound plays before any item is created, even if every draw below comes back empty.
        AudioMenuOpener.PlayDirect(lootboxSfx);

        switch (choice)
        {
            case 0:
                itemsToAdd.Add(manager.GetRandomOfTier("epic"));
                itemsToAdd.Add(manager.GetRandomFood());
                itemsToAdd.Add(manager.GetRandomFood());
                break;
            case 1:
                itemsToAdd.Add(manager.GetRandomOfTier("rare"));
                itemsToAdd.Add(manager.GetRandomOfTier("common"));
                itemsToAdd.Add(manager.GetRandomOfTier("common"));
                itemsToAdd.Add(manager.GetRandomFood());
                itemsToAdd.Add(manager.GetRandomFood());
                break;
            case 2:
            // Since choice is only 0, 1 or 2, default shares the common-heavy bundle with case 2.
            default:
                itemsToAdd.Add(manager.GetRandomOfTier("common"));
                itemsToAdd.Add(manager.GetRandomOfTier("common"));
                itemsToAdd.Add(manager.GetRandomOfTier("common"));
                itemsToAdd.Add(manager.GetRandomOfTier("common"));
                itemsToAdd.Add(manager.GetRandomFood());
                itemsToAdd.Add(manager.GetRandomFood());
                break;
        }

        foreach (var item in itemsToAdd)
        {
            // Empty draws are skipped, so a bundle can give fewer items than listed.
            if (!item) continue;
            
            var instance = Instantiate(item, bagData.ItemHolder);
            // If the bag refuses the copy, the player gets its sell value and the copy is removed.
            if (!bagData.SendItemToBag(instance))
            {
                ShopData.Instance.ChangeGold(instance.GetSellValue());
                Destroy(instance.gameObject);
            }
        }

        var shopBag = ShopBag.Instance;
        if (shopBag) shopBag.Refresh();
    }
}
