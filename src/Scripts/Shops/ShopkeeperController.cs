using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop shows one shopkeeper at a time (Cooker, Smith, Merchant): this swaps between them, remembers the
/// choice in BagData, and hands objects to the one shown.
/// </summary>
public class ShopkeeperController : MonoBehaviour
{
    public static ShopkeeperController Instance;

    [SerializeField] private List<ShopkeeperBase> shopkeepers = new List<ShopkeeperBase>();

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        Show(BagData.Instance.SelectedShopkeeper);
    }

    public void Next()
    {
        Show(BagData.Instance.SelectedShopkeeper + 1);
        InputManager.SelectObject(shopkeepers[BagData.Instance.SelectedShopkeeper].gameObject);
    }

    public void Previous()
    {
        Show(BagData.Instance.SelectedShopkeeper - 1);
        InputManager.SelectObject(shopkeepers[BagData.Instance.SelectedShopkeeper].gameObject);
    }

    public bool SendObjectToShopkeeper(GameObject sentObject)
    {
        return shopkeepers[BagData.Instance.SelectedShopkeeper].ReceiveShopObject(sentObject);
    }

    private void Show(int index)
    {
        int selected = (index % shopkeepers.Count + shopkeepers.Count) % shopkeepers.Count;
        BagData.Instance.SelectedShopkeeper = selected;
        for (int i = 0; i < shopkeepers.Count; i++)
            shopkeepers[i].GetParent().SetActive(i == selected);
    }
}
