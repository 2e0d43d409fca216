using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class OnPurchaseEffect : MonoBehaviour
{
    /// <summary>
    /// Called with the bought hero and the party slot it goes into.
    /// </summary>
    public abstract void Purchase(HeroDataRework purchasee, PartyHero slot);
}

public class OnWukongPurchase : OnPurchaseEffect
{
    [SerializeField] private int itemIndex = 96;
    [SerializeField] private bool onlyFirstShop = true;
    public override void Purchase(HeroDataRework purchasee, PartyHero slot)
    {
        // When set, the effect runs only in the scene named "Shop Rework First".
        if (onlyFirstShop)
        {
            if (SceneManager.GetActiveScene().name != "Shop Rework First")
            {
                return;
            }
        }
        // A copy of the item at itemIndex is made under the bag's item holder.
        ItemData item = Instantiate(ItemManager.Instance.GetItem(itemIndex), BagData.Instance.ItemHolder);
        purchasee.SetItemInIndex(item, 0);
        // The slot gets the hero after the item is already in index 0.
        slot.SetHero(purchasee);
    }
}
