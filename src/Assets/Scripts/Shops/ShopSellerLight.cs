/*
 * Keeps a shop cell's glow in step with what the cell holds: Awake subscribes ChangeColor to the
 * cell's OnCellChanged event. An item sets the rarity light from its own Rarity string. A hero
 * sets it from its level. Anything else, like SetSold, uses base sprite 0 and the color for an
 * empty rarity string. lightBaseSprites needs at least two entries, since index 1 marks an
 * occupied cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSellerLight : MonoBehaviour
{
    [SerializeField] ShopBaseCell cell;
    [SerializeField] Image rarityLight;
    [SerializeField] Image lightBase;
    [SerializeField] Sprite[] lightBaseSprites;

    public static ShopSellerLight Any;

    private void Awake()
    {
        // Without a linked cell nothing subscribes, so the light only changes through direct calls
        // to the public setters.
        if (!cell) return;
        cell.OnCellChanged += ChangeColor;
    }

    private void ChangeColor(ShopBaseCell changedCell)
    {
        if (cell.ShopData is ItemData)
            SetItemColor((ItemData)cell.ShopData);
        else if (cell.ShopData is HeroDataRework)
            SetHeroColor((HeroDataRework)cell.ShopData);
        else
        {
            lightBase.sprite = lightBaseSprites[0];
            rarityLight.color = ItemManager.Instance.RarityStringToColor("");
        }
    }

    public void SetItemColor(ItemData data)
    {
        lightBase.sprite = lightBaseSprites[1];
        rarityLight.color = ItemManager.Instance.RarityStringToColor(data.Rarity);
    }

    public string GetRarityColor()
    {
        // Gives eight hex digits without a leading '#'; for example, opaque red gives "FF0000FF".
        return ColorUtility.ToHtmlStringRGBA(rarityLight.color);
    }

    public void SetHeroColor(HeroDataRework data)
    {
        lightBase.sprite = lightBaseSprites[1];
        // Hero levels 1, 2 and 3 map to "common", "rare" and "legendary". Any other level,
        // including 0 or 4, falls to the default branch.
        switch (data.Level)
        {
            case 1: rarityLight.color = ItemManager.Instance.RarityStringToColor("common"); break;
            case 2: rarityLight.color = ItemManager.Instance.RarityStringToColor("rare"); break;
            case 3: rarityLight.color = ItemManager.Instance.RarityStringToColor("legendary"); break;
            default: rarityLight.color = ItemManager.Instance.RarityStringToColor(""); break;
        }
    }

    public void SetSold()
    {
        lightBase.sprite = lightBaseSprites[0];
        rarityLight.color = ItemManager.Instance.RarityStringToColor("");
    }
}
