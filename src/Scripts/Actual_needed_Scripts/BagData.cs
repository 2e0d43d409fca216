/*
 * Keeps the player's ten-slot bag and the single items held in the cook, smith and merchant slots,
 * plus the Xmas slots, and saves and loads them through WickedSaveManager as JSON. Start waits two
 * frames, then LoadAndRegister registers with the save manager, resets every field to its default
 * and rebuilds items from the saved object. GetSavableData writes the same keys back. Items are
 * stored as an ID plus AttributeController data, and each loaded item is a fresh clone of the
 * ItemManager prefab, parented under ItemHolder. SetUp and RollItemSet start a new run: they clear
 * the bag and can seed it with one epic and one rare item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class BagData : MonoBehaviour, ItemOwner, IWickedSaveable
{
    public List<ItemData> BagItems = new List<ItemData>();
    public List<ItemData> RewardItems = new List<ItemData>();
    /// <summary>
    /// Three slots after LoadAndRegister; a saved array replaces them with however many entries it
    /// had.
    /// </summary>
    public List<ItemData> XmasItems { get; set; } = new List<ItemData>();
    /// <summary>
    /// Holds the prefab references picked by RollItemSet, not clones, so ResetItemsToStarter can
    /// clone the same starters again; it is empty until the first roll, and a reset then leaves the
    /// bag empty.
    /// </summary>
    private List<ItemData> starterItems = new List<ItemData>();
    /// <summary>
    /// Parent transform for every item clone this class creates; ClearItems destroys all of its
    /// children.
    /// </summary>
    public Transform ItemHolder;
    [SerializeField] private bool debug;
    [SerializeField] private ItemData debugGiveItem;
    /// <summary>
    /// Set in Awake; a later instance overwrites an earlier one.
    /// </summary>
    public static BagData Instance;

    public int SelectedShopkeeper { get; set; }
    public ItemData CookItem { get; set; }
    public ItemData SmithItemEntry { get; set; }
    public ItemData SmithItemExit { get; set; }
    public int SmithProgress { get; set; }

    public ItemData MerchantItem { get; set; }
    public bool MerchantRevealed { get; set; }

    void Awake()
    {
        Instance = this;
    }
    private IEnumerator Start()
    {
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += ChangedActiveScene;
        yield return null; // wait for wickedsavemanager

        yield return null; // wait for other stuff to initialize
        LoadAndRegister();
    }

    public void SetUp(bool startBoost = true)
    {
        ClearItems();

        // A fresh bag gets starter items only when the boost is requested and the zone at index 0
        // is Beaten; otherwise all ten slots stay empty.
        if (startBoost && ZonesManager.Instance.ZonesData[0].Status == ZoneStates.Beaten)
        {
            RollItemSet();
        }
    }

    public void RollItemSet()
    {
        // Each call picks a new epic and rare pair from ItemManager, replacing the previous
        // starters.
        starterItems = new List<ItemData>
        {
            ItemManager.Instance.GetRandomOfTierUsingFavorites("epic"),
            ItemManager.Instance.GetRandomOfTierUsingFavorites("rare")
        };

        ResetItemsToStarter();
    }

    public void ResetItemsToStarter()
    {
        ClearItems();

        // Starter i goes into slot i, so with the two rolled items slots 0 and 1 are filled and
        // slots 2 to 9 stay null.
        for (int i = 0; i < starterItems.Count; i++)
        {
            ItemData temp = Instantiate(starterItems[i], ItemHolder);
            BagItems[i] = temp;
        }
    }

    private void ClearItems()
    {
        // Smith progress is reset along with the bag, but the smith item properties are left as
        // they are.
        SmithProgress = 0;

        // Every child of ItemHolder is destroyed, including the cook, smith, merchant and Xmas
        // clones that LoadAndRegister parents there, so references to them held in this class then
        // compare equal to null. Destroy takes effect at the end of the frame, so enumerating the
        // children while destroying them does not skip any.
        foreach (Transform item in ItemHolder)
        {
            Destroy(item.gameObject);
        }
        // Ten null entries; SetItemInIndex, GetItemInIndex and ResetItemsToStarter index into this
        // fixed length.
        BagItems = new List<ItemData> { null, null, null, null, null, null, null, null, null, null };
    }
    
    /// <summary>
    /// Returns the index of the first null slot, scanning from 0, or -1 when every slot holds an
    /// item; for example, with slots 0 and 1 filled and slot 2 null it returns 2.
    /// </summary>
    public int FindEmptySlotInBag()
    {
        int i = 0;
        foreach(ItemData item in BagItems)
        {
            if(item == null)
            {
                return i;
            }
            i++;
        }
        return -1;
    }

    /// <summary>
    /// Places the item in the first empty slot and returns true; on a full bag it returns false and
    /// the item stays wherever the caller put it.
    /// </summary>
    public bool SendItemToBag(ItemData _item)
    {
        int i = FindEmptySlotInBag();
        if (i != -1)//if found empty slot
        {
            SetItemInIndex(_item, i);
        }
        return(!(i == -1));
    }

    public void RemoveItem(ItemData item)
    {
        // Matches by reference, so only that exact instance is found; the first match is nulled,
        // the list keeps its length and the object itself is not destroyed.
        int index = BagItems.FindIndex(x => x == item);
        if (index != -1)
        {
            BagItems[index] = null;
        }
    }

    /// <summary>
    /// Overwrites whatever was in the slot without destroying it; the index must be inside the list
    /// or the list indexer throws.
    /// </summary>
    public void SetItemInIndex(ItemData _itemData, int _index)
    {
        BagItems[_index] = _itemData;
    }

    public void GainReward(ItemData itemData)
    {
        RewardItems.Add(itemData);
    }

    void ChangedActiveScene(UnityEngine.SceneManagement.Scene scene1, UnityEngine.SceneManagement.Scene scene2)
    {
        // Rewards collected through GainReward last only until the active scene changes.
        RewardItems.Clear();
    }

    public ItemData GetItemInIndex(int _index)
    {
        return BagItems[_index];
    }
    #region debug
    [ContextMenu("Give Debug Item")]
    void GiveDebugItem()
    {
        if (!debugGiveItem)
        {
            print("Debug Item not set");
            return;
        }
        // The prefab is cloned before it is added, so the bag holds an instance rather than the
        // prefab asset itself.
        ItemData temp = Instantiate(debugGiveItem, ItemHolder);
        SendItemToBag(temp);
        ShopBag shop = ShopBag.Instance;
        if (shop)
        {
            // The shop display is refreshed only when a ShopBag instance exists.
            shop.Refresh();
        }
    }
    #endregion

    public string GetKey()
    {
        return "BagData";
    }

    public void LoadAndRegister()
    {
        // Without a save manager nothing is registered or reset, so the fields keep whatever
        // values they already have.
        if (!WickedSaveManager.Instance)
        {
            return;
        }
        // Registering before reading means this object is saved later even when no saved data
        // exists yet.
        WickedSaveManager.Instance.RegisterSaveable(this);

        JObject savedData = new JObject();
        // When the key is missing, savedData stays an empty object and takes the early return
        // below after the defaults are applied.
        if (WickedSaveManager.Instance.Data.TryGetValue(GetKey(), out JToken data))
        {
            savedData = (JObject)data;
        }

        // Every field is reset before reading, so any key absent from the save ends up at its
        // default instead of a value left from an earlier load.
        XmasItems = new List<ItemData> { null, null, null };
        SelectedShopkeeper = 0;
        CookItem = null;
        SmithItemEntry = null;
        SmithItemExit = null;
        SmithProgress = 0;
        MerchantItem = null;
        MerchantRevealed = false;
        BagItems = new List<ItemData> { null, null, null, null, null, null, null, null, null, null };
        if (savedData.Count == 0)
        {
            //they will need to start the game at some point, returning to set up
            return;
        }

        #region general
        // Each key is optional; only keys present in the save overwrite the defaults above.
        if (savedData.TryGetValue("SelectedShopkeeper", out JToken _selectedShopkeeper))
        {
            SelectedShopkeeper = (int)_selectedShopkeeper;
        }

        if (savedData.TryGetValue("CookItem", out JToken _cookItem))
        {
            //if not empty instantiate the obj and set the attributes
            JObject itself = (JObject)_cookItem;
            // GetSavableData writes an empty object when the slot was empty, so an object with no
            // ID means no item and the property stays null.
            if (itself.Type != JTokenType.Null && itself["ID"] != null)//if null or blank, just leave it as null from previous code
            {
                string ID = (string)itself["ID"];
                // An ID that ItemManager does not know also leaves the property null.
                if (ItemManager.Instance.GetItemByID(ID) != null)
                {
                    // A new clone is made from the prefab and its attributes are restored from the
                    // saved list, so the loaded item carries its saved attribute values rather
                    // than the prefab's.
                    ItemData temp = Instantiate(ItemManager.Instance.GetItemByID(ID), ItemHolder);

                    if (temp.TryGetComponent<AttributeController>(out AttributeController attCon))
                    {
                        attCon.LoadSavableData(itself["Attributes"].ToObject<List<AttKeyValue>>());
                    }

                    CookItem = temp;
                }
            }
        }

        if (savedData.TryGetValue("SmithItemEntry", out JToken _smithItemEntry))
        {
            JObject itself = (JObject)_smithItemEntry;
            if (itself.Type != JTokenType.Null && itself["ID"] != null)
            {
                string ID = (string)itself["ID"];
                if (ItemManager.Instance.GetItemByID(ID) != null)
                {
                    ItemData temp = Instantiate(ItemManager.Instance.GetItemByID(ID), ItemHolder);

                    if (temp.TryGetComponent<AttributeController>(out AttributeController attCon))
                    {
                        attCon.LoadSavableData(itself["Attributes"].ToObject<List<AttKeyValue>>());
                    }

                    SmithItemEntry = temp;
                }
            }
        }

        if (savedData.TryGetValue("SmithItemExit", out JToken _smithItemExit))
        {
            JObject itself = (JObject)_smithItemExit;
            if (itself.Type != JTokenType.Null && itself["ID"] != null)
            {
                string ID = (string)itself["ID"];
                if (ItemManager.Instance.GetItemByID(ID) != null)
                {
                    ItemData temp = Instantiate(ItemManager.Instance.GetItemByID(ID), ItemHolder);

                    if (temp.TryGetComponent<AttributeController>(out AttributeController attCon))
                    {
                        attCon.LoadSavableData(itself["Attributes"].ToObject<List<AttKeyValue>>());
                    }

                    SmithItemExit = temp;
                }
            }
        }

        if (savedData.TryGetValue("SmithProgress", out JToken _smithProgress))
        {
            SmithProgress = (int)_smithProgress;
        }

        if (savedData.TryGetValue("MerchantItem", out JToken _merchantItem))
        {
            JObject itself = (JObject)_merchantItem;
            if (itself.Type != JTokenType.Null && itself["ID"] != null)
            {
                string ID = (string)itself["ID"];
                if (ItemManager.Instance.GetItemByID(ID) != null)
                {
                    ItemData temp = Instantiate(ItemManager.Instance.GetItemByID(ID), ItemHolder);

                    if (temp.TryGetComponent<AttributeController>(out AttributeController attCon))
                    {
                        attCon.LoadSavableData(itself["Attributes"].ToObject<List<AttKeyValue>>());
                    }

                    MerchantItem = temp;
                }
            }
        }

        if (savedData.TryGetValue("MerchantRevealed", out JToken _merchantRevealed))
        {
            MerchantRevealed = (bool)_merchantRevealed;
        }
        #endregion //general

        #region xmas items

        if (savedData.TryGetValue("XmasItems", out JToken _xmasItems))
        {
            // The saved array replaces the three default slots entry for entry.
            XmasItems.Clear();
            foreach (JToken t in (JArray)_xmasItems)
            {
                // A null entry or an unknown ID becomes a null slot, which keeps later items at
                // their saved indices; for example, [item A, null, unknown ID] loads as [A, null,
                // null].
                if (t.Type == JTokenType.Null || ItemManager.Instance.GetItemByID((string)t["ID"]) == null)
                {
                    XmasItems.Add(null);
                }
                else
                {
                    ItemData itemInstance = Instantiate(ItemManager.Instance.GetItemByID((string)t["ID"]), ItemHolder);
                    if (itemInstance.TryGetComponent<AttributeController>(out AttributeController attCon))
                    {
                        attCon.LoadSavableData(t["Attributes"].ToObject<List<AttKeyValue>>());
                    }

                    XmasItems.Add(itemInstance);
                }
            }
        }

        if (savedData.TryGetValue("xmasPermanence", out JToken _xmasPermanence))
        {
            // The value is stored on xmasPermanence rather than on this object; GetSavableData
            // writes it back under the same key.
            xmasPermanence.actualPoints = (int)_xmasPermanence;
        }
        
        #endregion //xmas items

        #region bag items

        if (savedData.TryGetValue("BagItems", out JToken _bagItems))
        {
            // The bag's length follows the saved array rather than the ten slots set above.
            BagItems.Clear();
            foreach (JToken t in (JArray)_bagItems)
            {
                if (t.Type == JTokenType.Null || ItemManager.Instance.GetItemByID((string)t["ID"]) == null)
                {
                    BagItems.Add(null);
                }
                else
                {
                    ItemData itemInstance = Instantiate(ItemManager.Instance.GetItemByID((string)t["ID"]), ItemHolder);
                    if (itemInstance.TryGetComponent<AttributeController>(out AttributeController attCon))
                    {
                        attCon.LoadSavableData(t["Attributes"].ToObject<List<AttKeyValue>>());
                    }

                    BagItems.Add(itemInstance);
                }
            }
        }
        #endregion //bag items
    }

    /// <summary>
    /// Builds the JSON object that LoadAndRegister reads, adding every key on each call.
    /// </summary>
    public JObject GetSavableData()
    {
        JObject saveData = new JObject();

        #region bag items
        // Null slots are written as JSON null so slot positions survive the round trip.
        JArray itemArray = new JArray();
        foreach (ItemData item in BagItems)
        {
            if (item == null)
            {
                itemArray.Add(null);
            }
            else
            {
                SaveItemData bagSaveData = new SaveItemData
                {
                    ID = item.ID
                };
                if (item.TryGetComponent<AttributeController>(out AttributeController attCon))
                {
                    // Items without an AttributeController are saved with only their ID.
                    bagSaveData.Attributes = attCon.GetSavableData();
                }
                itemArray.Add(JToken.FromObject(bagSaveData));
            }
        }
        saveData.Add("BagItems", itemArray);
        #endregion //bag items

        #region xmas items

        JArray xmasArray = new JArray();
        foreach (ItemData item in XmasItems)
        {
            if (item == null)
            {
                xmasArray.Add(null);
            }
            else
            {
                SaveItemData saveItem = new SaveItemData
                {
                    ID = item.ID
                };

                if (item.TryGetComponent<AttributeController>(out AttributeController attCon))
                {
                    saveItem.Attributes = attCon.GetSavableData();
                }

                xmasArray.Add(JToken.FromObject(saveItem));
            }
        }
        saveData.Add("XmasItems", xmasArray);

        saveData.Add("xmasPermanence", xmasPermanence.actualPoints);

        #endregion //xmas items

        // An empty slot is saved as an empty object with no ID, which LoadAndRegister reads back
        // as no item; a destroyed item also counts as empty, because Unity's bool check on a
        // destroyed object is false.
        JObject item1 = new JObject();
        if (CookItem)
        {
            item1.Add("ID", CookItem.ID);
            if (CookItem.TryGetComponent<AttributeController>(out AttributeController attCon))
            {
                item1.Add("Attributes", JToken.FromObject(attCon.GetSavableData()));
            }
        }
        saveData.Add("CookItem", item1);

        item1 = new JObject();
        if (SmithItemEntry)
        {
            item1.Add("ID", SmithItemEntry.ID);
            if (SmithItemEntry.TryGetComponent<AttributeController>(out AttributeController attCon))
            {
                item1.Add("Attributes", JToken.FromObject(attCon.GetSavableData()));
            }
        }
        saveData.Add("SmithItemEntry", item1);

        item1 = new JObject();
        if (SmithItemExit)
        {
            item1.Add("ID", SmithItemExit.ID);
            if (SmithItemExit.TryGetComponent<AttributeController>(out AttributeController attCon))
            {
                item1.Add("Attributes", JToken.FromObject(attCon.GetSavableData()));
            }
        }
        saveData.Add("SmithItemExit", item1);

        saveData.Add("SmithProgress", SmithProgress);

        item1 = new JObject();
        if (MerchantItem)
        {
            item1.Add("ID", MerchantItem.ID);
            if (MerchantItem.TryGetComponent<AttributeController>(out AttributeController attCon))
            {
                item1.Add("Attributes", JToken.FromObject(attCon.GetSavableData()));
            }
        }
        saveData.Add("MerchantItem", item1);

        saveData.Add("MerchantRevealed", MerchantRevealed);

        saveData.Add("SelectedShopkeeper", SelectedShopkeeper);

        return saveData;
    }
}
