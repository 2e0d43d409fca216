/*
 * When sold, runs the shop seller's golden reroll and plays the effect. It does nothing if no
 * seller instance exists.
 */
using UnityEngine;

public class ItemMetaGoldenReroll : OnSellBehaviour
{
    [SerializeField] private FXEffect sfx;
    
    public override void Sell(ItemData itemData)
    {
        var shopSeller = ShopSellerController.Instance;
        if (!shopSeller) return;

        shopSeller.GoldenRerollDirect();
        sfx.Activate();
    }
}
