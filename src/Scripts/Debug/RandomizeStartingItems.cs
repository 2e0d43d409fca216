/*
 * Resets party data, refreshes the king cell, rolls a new bag item set and redraws the bag, in
 * that order.
 */
using UnityEngine;

public class RandomizeStartingItems : MonoBehaviour
{
    [SerializeField] private ShopBag bag;
    [SerializeField] PartyHero kingCell;

    public void RandomizeItems()
    {
        PartyData.Instance.SetUp();
        kingCell.RefreshCell();
        BagData.Instance.RollItemSet();
        bag.Refresh();
    }
}
