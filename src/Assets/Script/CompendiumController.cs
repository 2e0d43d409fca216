/*
 * Builds and shows the item compendium. It spawns one cell per item from the item manager's rarity
 * lists and links them for keyboard or gamepad navigation as a grid ten cells wide, wrapping to
 * the continue button. A single instance survives scene loads; Show pauses the game and rebuilds
 * the cells, and Hide unpauses.
 */
using System.Collections.Generic;
using BRAVETOR.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class CompendiumController : MonoBehaviour
{
    [SerializeField] private Button continueButton;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private GameObject itemPanel;
    [SerializeField] private GameObject itemBasePrefab;
    [SerializeField] private GameObject canvas;
    public static CompendiumController Instance;

    [SerializeField] List<GameObject> itemList = new List<GameObject>();

    public CompendiumCell SelectedCell;

    /// <summary>
    /// A later copy destroys itself, so the first instance is kept across scenes.
    /// </summary>
    public void Awake()
    {
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Hide()
    {
        HelperExtras.Unpause();
        canvas.SetActive(false);
    }

    public void Show()
    {
        HelperExtras.Pause();
        canvas.SetActive(true);
        // Set on every show, since the main camera can change while this object persists.
        canvas.GetComponent<Canvas>().worldCamera = Camera.main;
        UpdateItems();
    }

    public void Start()
    {
        UpdateItems();
    }

    /// <summary>
    /// Destroys the old cells before spawning, so repeated calls do not stack them. The order is
    /// common, rare, epic, legendary, consumable, unique, then locked.
    /// </summary>
    public void UpdateItems()
    {
        foreach (var item in itemList)
        {
            if (item)
                Destroy(item);
        }

        itemList.Clear();

        SpawnCellsFromList(ItemManager.Instance.itemListCommon);
        SpawnCellsFromList(ItemManager.Instance.itemListRare);
        SpawnCellsFromList(ItemManager.Instance.itemListEpic);
        SpawnCellsFromList(ItemManager.Instance.itemListLegendary);
        SpawnCellsFromList(ItemManager.Instance.itemListConsumable);
        SpawnCellsFromList(ItemManager.Instance.itemListUnique);
        SpawnCellsFromList(ItemManager.Instance.itemListLocked);

        // With no cells there is nothing to link.
        if (itemList.IsEmpty())
            return;
        
        var previous = itemList[0].GetComponent<Selectable>();
        var firstItem = previous;

        // Links each cell left and right to its neighbours and up and down ten places away. Cell 3
        // goes down to cell 13 if it exists, else to the continue button, and up to the first cell
        // since 3 - 10 is below zero. On the first pass previous and current are the same cell.
        for (int i = 0; i < itemList.Count; i++)
        {
            var current = itemList[i].GetComponent<Selectable>();
            var navigation = previous.navigation;
            navigation.selectOnRight = current;
            previous.navigation = navigation;

            navigation = current.navigation;
            navigation.selectOnLeft = previous;
            navigation.selectOnDown = i + 10 < itemList.Count ? itemList[i + 10].GetComponent<Selectable>() : continueButton;
            navigation.selectOnUp = i - 10 > -1 ? itemList[i - 10].GetComponent<Selectable>() : firstItem;
            current.navigation = navigation;

            previous = current;
        }

        // Wraps the ends: the last cell's right goes to the first, the first's left goes to the
        // last, and the continue button sits between the last and first cells vertically.
        var lastItem = itemList.Last().GetComponent<Selectable>();
        var lastItemNavigation = lastItem.navigation;
        lastItemNavigation.selectOnRight = firstItem;
        lastItemNavigation.selectOnDown = continueButton;
        lastItem.navigation = lastItemNavigation;

        var firstItemNavigation = firstItem.navigation;
        firstItemNavigation.selectOnLeft = lastItem;
        firstItemNavigation.selectOnUp = continueButton;
        firstItem.navigation = firstItemNavigation;
        
        var continueButtonNavigation = continueButton.navigation;
        continueButtonNavigation.selectOnUp = lastItem;
        continueButtonNavigation.selectOnDown = firstItem;
        continueButton.navigation = continueButtonNavigation;
    }

    /// <summary>
    /// Skips items hidden from the compendium. From the locked list only still-locked items get
    /// cells; from the other lists every item does. Any item still locked is shown as a locked
    /// cell.
    /// </summary>
    public void SpawnCellsFromList(List<ItemData> _list)
    {
        foreach (ItemData item in _list)
        {
            if(item.HideInCompendium)
                continue;
            
            if (_list != ItemManager.Instance.itemListLocked || ItemManager.Instance.IsItemLocked(item))
            {
                var localElement = Instantiate(itemBasePrefab, itemPanel.transform.position, Quaternion.identity,
                    itemPanel.transform).GetComponent<CompendiumCell>();

                if (ItemManager.Instance.IsItemLocked(item))
                {
                    localElement.Setup(null);
                }
                else
                {
                    localElement.Setup(item);
                }

                itemList.Add(localElement.gameObject);
                
                // Hands each cell's selector the compendium's scroll view.
                localElement.GetComponent<ScrollButtonSelector>().ScrollRect = scrollRect;
            }
        }
    }
}
