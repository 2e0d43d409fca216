/*
 * Holds the ItemData that sibling components read from GetComponent<ItemMeta>().
 */
using UnityEngine;

public class ItemMeta : MonoBehaviour
{
    public ItemData ItemData;
}
