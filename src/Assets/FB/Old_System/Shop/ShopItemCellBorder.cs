/*
 * Picks a border sprite for a shop cell from the rarity text of the item it shows, indexing the
 * shared rarityBorders array on the ItemManager singleton. Awake subscribes ChangeBorder to the
 * cell's change event so the border follows the cell's contents; SetBorder applies the same
 * mapping to an item passed in directly, and SetSold resets to slot 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemCellBorder : MonoBehaviour
{
    [SerializeField] private ShopItemCell cell;

    [SerializeField] private Image cellBorderImage;

    private void Awake()
    {
        // Without a linked cell nothing is subscribed, so the border changes only through
        // SetBorder or SetSold.
        if (!cell) return;

        cell.OnCellChanged += ChangeBorder;
    }

    private void ChangeBorder(ShopBaseCell changedCell)
    {
        // When the cell holds no item this value matches none of the named cases, so the border
        // falls to slot 0.
        string rarity = "";

        ItemData data = (ItemData)cell.ShopData;
        if (data)
        {
            rarity = data.Rarity;
        }

        // Exact, case-sensitive mapping: common 1, rare 2, epic 3, legendary 4, unique 5,
        // consumable 6, anything else 0; "Rare" would get slot 0. rarityBorders needs at least
        // seven entries.
        switch (rarity)
        {
            case "common":
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[1];
                break;

            case "rare":
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[2];
                break;

            case "epic":
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[3];
                break;

            case "legendary":
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[4];
                break;

            case "unique":
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[5];
                break;

            case "consumable":
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[6];
                break;

            default:
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[0];
                break;
        }
    }

    public void SetBorder(ItemData data)
    {
        // No null check here, unlike ChangeBorder, so callers must pass an item.
        string rarity = data.Rarity;

        switch (rarity)
        {
            case "common":
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[1];
                break;

            case "rare":
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[2];
                break;

            case "epic":
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[3];
                break;

            case "legendary":
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[4];
                break;

            case "unique":
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[5];
                break;

            case "consumable":
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[6];
                break;

            default:
                cellBorderImage.sprite = ItemManager.Instance.rarityBorders[0];
                break;
        }
    }

    public void SetSold()
    {
        // Sold cells share slot 0 with unknown rarities.
        cellBorderImage.sprite = ItemManager.Instance.rarityBorders[0];
    }
}
