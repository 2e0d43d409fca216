/*
 * Fills the shop with three random item cards, each created as a child of this object and tied to
 * the enclosing shop window.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemShopContainer : MonoBehaviour
{
    private List<ItemShopPrefab> itemsInShop = new List<ItemShopPrefab>();
    [SerializeField] private ItemShopPrefab itemPrefab;

    private void Start()
    {
        Refresh();
    }

    private void Refresh()
    {
        // Old cards are destroyed and the list is cleared first, so a refresh replaces the cards
        // rather than adding to them.
        foreach (var i in itemsInShop) Destroy(i.gameObject);
        itemsInShop.Clear();
        for (int i = 0; i < 3; i++)
        {
            ItemData item = ItemManager.Instance.GetRandomItem();
            var instanced = Instantiate(itemPrefab, transform);
            instanced.Initialize(item, GetComponentInParent<UI.ShopWindow>());
            
            itemsInShop.Add(instanced);
        }
    }
}
