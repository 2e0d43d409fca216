/*
 * Keeps the game's item catalogue as a persistent singleton and hands out items and party-wide
 * bonuses. At Awake it sorts the master itemList into per-rarity and category pools, restores the
 * banned and favorited sets from PlayerPrefs, and then orders the rarity pools, in that sequence.
 * Random pickers draw from those pools and skip banned items, using fixed rates, rates chosen by
 * map layer, caller-supplied thresholds or favorites. A separate dictionary sums AttributeValue
 * bonuses per attribute key, and together with the party skill prefabs it is applied to entities
 * on request.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    /// <summary>
    /// Master catalogue. Every other pool here is filled from it or matched against it, and its
    /// order decides each item's Index and ID.
    /// </summary>
    [SerializeField] public List<ItemData> itemList;
    [SerializeField] public List<ItemData> itemListUnique;
    [SerializeField] public List<ItemData> itemListLegendary;
    [SerializeField] public List<ItemData> itemListEpic;
    [SerializeField] public List<ItemData> itemListRare;
    [SerializeField] public List<ItemData> itemListCommon;
    //Locked Items.
    [SerializeField] public List<ItemData> itemListLocked;
    //Others
    [SerializeField] public List<ItemData> itemListConsumable;
    [SerializeField] public List<ItemData> itemListFoods;
    [SerializeField] public List<ItemData> itemListCakes;
    [SerializeField] public List<ItemData> itemListDecoration;
    [SerializeField] public List<ItemData> itemListMerchant;

    //Items Removed from rotation
    [SerializeField] public List<ItemData> removedItems;
    //Items Favorite to be more facil to spawn
    [SerializeField] public List<ItemData> favoritedItems;

    //List that stores the amount of items available to spawn per node, on difficulty/progression
    [SerializeField] private List<(int legendary, int epic, int rare, int common)> rarityRatePerNode = new()
    {
        (0,0,0,100),
        (0,0,40,60),
        (0,15,40,45),
        (10,25,30,35),
        (20,30,25,25)
    };

    //List of sprites for rarities
    [SerializeField] public Sprite[] rarityBorders;
    //Color for rarities
    [SerializeField] public Color[] rarityColor;

    //Index references for the day/night event
    [SerializeField] public List<int> itemListEventPoolIndex = new List<int>();

    /// <summary>
    /// Set by the first ItemManager to wake. Later copies destroy themselves, so every caller
    /// reaches this one object across scene loads.
    /// </summary>
    public static ItemManager Instance;

    /// <summary>
    /// Running total of party bonuses per attribute key, built up by the Register/Remove/Load
    /// methods and read by ReceivePartyItems.
    /// </summary>
    private Dictionary<string, AttributeValue> partyAttributeValues = new();
    /// <summary>
    /// Raised with the key, the delta that was applied (not the new total), and true for a removal
    /// or false for an addition.
    /// </summary>
    public System.Action<string, AttributeValue, bool> OnPartyAttributeChange;
    /// <summary>
    /// Prefabs that ReceivePartyItems instantiates under each receiving entity.
    /// </summary>
    public List<GameObject> partySkills = new List<GameObject>();


    private void Awake()
    {
        // A second manager, for example from reloading a scene that contains one, removes its
        // whole GameObject and stops before touching any list.
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        //From here on, its the current instance of ItemManager.
        Instance = this;
        DontDestroyOnLoad(gameObject);

        // Order matters: the ban/favorite load matches against itemList, and the reorder only has
        // something to sort once PopulateLists has filled the rarity pools.
        PopulateLists();
        LoadItemPoolStatus();
        ReorderItemListBasedOnPriority();
    }

    private void ReorderItemListBasedOnPriority()
    {
        // OrderBy is a stable sort, so items with equal PriorityInCompendium keep their catalogue
        // order.
        itemListCommon = itemListCommon.OrderBy(_item => _item.PriorityInCompendium).ToList();
        itemListRare = itemListRare.OrderBy(_item => _item.PriorityInCompendium).ToList();
        itemListEpic = itemListEpic.OrderBy(_item => _item.PriorityInCompendium).ToList();
        itemListLegendary = itemListLegendary.OrderBy(_item => _item.PriorityInCompendium).ToList();
    }

    //When you unlock via doing something
    public void UnlockItem(string _id)
    {
        // A leading "-1" means nothing to unlock.
        if (_id.StartsWith("-1"))
        {
            return;
        }

        // Several IDs can come in one space-separated string, such as "3 12".
        var ids = _id.Split(" ");
        foreach (string id in ids)
        {
            // Parsing and re-printing drops leading zeros ("007" becomes "7"), so the text matches
            // the plain numbers that PopulateLists wrote into ID.
            var item = GetItemByID(System.Int32.Parse(id).ToString());
            List<ItemData> _ = item.Rarity switch
            {
                "common" => itemListCommon,
                "rare" => itemListRare,
                "epic" => itemListEpic,
                "legendary" => itemListLegendary,
                "unique" => itemListUnique,
                "consumable" => itemListConsumable,
                _ => null,
            };
            // Rarities outside the switch, such as an unmatched string, leave the item in
            // itemListLocked and add it nowhere.
            if (_ != null)
            {
                // The Contains check stops an item that is unlocked twice from appearing twice in
                // its pool, and with it twice as often in random draws.
                if (!_.Contains(item))
                    _.Add(item);
                itemListLocked.Remove(item);
            }
            //Only go here if compendium controller is active in the scene
            CompendiumController.Instance?.UpdateItems();
        }
    }

    /// <summary>
    /// Compares by ID. The matched entry converts to true and a missing one (null) to false.
    /// </summary>
    public bool IsItemLocked(ItemData checkItem)
    {
        return itemListLocked.Find(x => x.ID == checkItem.ID);
    }

    /// <summary>
    /// Index 0 is the fallback for unknown rarities, and 1 to 6 follow common, rare, epic,
    /// legendary, unique and consumable. The array therefore needs at least 7 sprites before any of
    /// these cases runs.
    /// </summary>
    public Sprite RarityStringToSpriteBorder(string _rarity)
    {
        Sprite border = null;
        switch (_rarity)
        {
            case "common":
                border = rarityBorders[1];
                break;
            case "rare":
                border = rarityBorders[2];
                break;
            case "epic":
                border = rarityBorders[3];
                break;
            case "legendary":
                border = rarityBorders[4];
                break;
            case "unique":
                border = rarityBorders[5];
                break;
            case "consumable":
                border = rarityBorders[6];
                break;
            default:
                border = rarityBorders[0];
                break;
        }

        return border;
    }

    public Color RarityStringToColor(string _rarity)
    {
        Color color = new Color(0, 0, 0);
        // With no colors set up this returns black instead of indexing an empty array. The rest
        // uses the same 0 to 6 layout as the border sprites.
        if (rarityColor.Length == 0)
        {
            return color;
        }
        switch (_rarity)
        {
            case "common":
                color = rarityColor[1];
                break;
            case "rare":
                color = rarityColor[2];
                break;
            case "epic":
                color = rarityColor[3];
                break;
            case "legendary":
                color = rarityColor[4];
                break;
            case "unique":
                color = rarityColor[5];
                break;
            case "consumable":
                color = rarityColor[6];
                break;
            default:
                color = rarityColor[0];
                break;
        }

        return color;
    }

    private void PopulateLists()
    {
        // IDs count only the items that are not Removed. For itemList [A(removed), B, C], B gets
        // ID "0" and C gets ID "1", so ID can differ from the position in itemList that GetItem
        // uses.
        int _id = 0;
        foreach (ItemData item in itemList)
        {
            if (item.Removed == true)
                continue;
            item.Index = _id;
            item.ID = item.Index.ToString();
            _id++;
            // Locked items get an ID but go only to itemListLocked until UnlockItem moves them
            // into their rarity pool.
            if (!item.Locked)
            {
                // Decorations are kept out of every rarity pool, whatever their Rarity string
                // says.
                if (item.IsDecoration)
                {
                    itemListDecoration.Add(item);
                    continue;
                }
                switch (item.Rarity)
                {
                    case "common":
                        itemListCommon.Add(item);
                        break;
                    case "rare":
                        itemListRare.Add(item);
                        break;
                    case "epic":
                        itemListEpic.Add(item);
                        break;
                    case "legendary":
                        itemListLegendary.Add(item);
                        break;
                    case "unique":
                        itemListUnique.Add(item);
                        break;
                    case "consumable":
                        itemListConsumable.Add(item);
                        // Basic consumables sit in both the consumable pool and the food pool.
                        if (item.IsBasicConsumable)
                            itemListFoods.Add(item);
                        break;
                    default:
                        break;
                }
            }
            else
                itemListLocked.Add(item);
        }
    }

    //Put an item in the bag
    public bool PutItemInBag(ItemData _item)
    {
        // -1 means the bag has no empty slot. In that case the bag is left untouched and the
        // method returns false.
        int _index = BagData.Instance.FindEmptySlotInBag();
        if (_index != -1)
            BagData.Instance.BagItems[_index] = _item;

        return (_index != -1);
    }


    //Random methods

    //Random with the item's rarity
    public ItemData GetRandomItem()
    {
        if (itemList.IsEmpty())
            print("EMPTY ITEM LIST, ORDER IS DUCKED");
        return GetRandomItemBasedOnProgress();
    }

    //Random from a specific rarity list
    public ItemData GetRandomOfTier(string rarity)
    {
        // Unknown rarity strings fall back to the common pool. Banned items (removedItems) are
        // never offered.
        return rarity switch
        {
            "common" => itemListCommon.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
            "rare" => itemListRare.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
            "epic" => itemListEpic.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
            "legendary" => itemListLegendary.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
            "unique" => itemListUnique.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
            "consumable" => itemListConsumable.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
            _ => itemListCommon.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
        };
    }

    /// <summary>
    /// Same as the single-argument overload, but also excludes the caller's removedOptions, for
    /// example items already shown in the same offer.
    /// </summary>
    public ItemData GetRandomOfTier(string rarity, List<ItemData> removedOptions)
    {
        return rarity switch
        {
            "common" => itemListCommon.FindAll(_item => !removedItems.Contains(_item)).Where(x => !removedOptions.Contains(x)).Random(),
            "rare" => itemListRare.FindAll(_item => !removedItems.Contains(_item)).Where(x => !removedOptions.Contains(x)).Random(),
            "epic" => itemListEpic.FindAll(_item => !removedItems.Contains(_item)).Where(x => !removedOptions.Contains(x)).Random(),
            "legendary" => itemListLegendary.FindAll(_item => !removedItems.Contains(_item)).Where(x => !removedOptions.Contains(x)).Random(),
            "unique" => itemListUnique.FindAll(_item => !removedItems.Contains(_item)).Where(x => !removedOptions.Contains(x)).Random(),
            "consumable" => itemListConsumable.FindAll(_item => !removedItems.Contains(_item)).Where(x => !removedOptions.Contains(x)).Random(),
            _ => itemListCommon.FindAll(_item => !removedItems.Contains(_item)).Where(x => !removedOptions.Contains(x)).Random(),
        };
    }

    //Random from a specific rarity list
    public ItemData GetRandomOfTierUsingFavorites(string rarity)
    {
        // The rarity argument has to be lowercase to match, because only the item's Rarity is
        // lowercased here. When no favorite has that rarity, the plain pool is used instead.
        List<ItemData> newFavoritedList = favoritedItems.FindAll(_item => _item.Rarity.ToLower() == rarity).ToList();
        if (newFavoritedList.IsEmpty())
        {
            return GetRandomOfTier(rarity);
        }

        return newFavoritedList.Random();

    }

    public ItemData GetRandomFood(List<ItemData> removedOptions = null)
    {
        // Without removedOptions every food can be picked. With it, the listed items are excluded
        // first.
        return removedOptions == null ? (itemListFoods).Random() : itemListFoods.Where(x => !removedOptions.Contains(x)).Random();
    }

    public ItemData GetRandomCake(List<ItemData> removedOptions = null)
    {
        return removedOptions == null ? (itemListCakes).Random() : itemListCakes.Where(x => !removedOptions.Contains(x)).Random();
    }

    //custom chance for items
    public ItemData GetRandomCustomChance(int[] rarityRate)
    {
        // rarityRate holds increasing cutoffs compared against a 0 to 99 roll, and the first
        // cutoff above the roll gives the tier. With {5,15,40,70,100} a roll of 30 passes 5 and 15
        // and stops at 40, so index 2 gives epic.
        int itemChance = Random.Range(0, 100);
        int rarityIndex = 0;

        while (rarityIndex < rarityRate.Length)
        {
            if (itemChance < rarityRate[rarityIndex])
            {
                break;
            }
            rarityIndex++;
        }
        // When the roll clears every cutoff, the index equals the array length. A 5-entry array
        // then reaches case 5 (consumable), while longer arrays fall to the common default.
        return rarityIndex switch
        {
            0 => itemListUnique.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
            1 => itemListLegendary.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
            2 => itemListEpic.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
            3 => itemListRare.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
            4 => itemListCommon.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
            5 => itemListConsumable.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
            _ => itemListCommon.FindAll(_item => !removedItems.Contains(_item)).ToList().Random(),
        };
    }

    //chance based on overall progress
    public ItemData GetRandomItemBasedOnProgress()
    {
        ItemData _ = null;
        int layer = MapGlobalInfo.actualLayer;
        int itemChance = Random.Range(0, 100);

        // The map layer is divided by 4 and clamped to rows 0 to 4. Layer 9 gives row 2, so the
        // rates are (0,15,40,45).
        var rarityRate = GetRarityRatePerNodeUsingLayer(Mathf.Clamp((MapGlobalInfo.actualLayer / 4), 0, 4));

        if (itemChance < rarityRate.legendary)
        {
            _ = itemListLegendary.FindAll(_item => !removedItems.Contains(_item)).ToList().Random();
        }
        else
        {
            // Each band is taken off the roll before the next comparison, so the tuple values act
            // as widths that add up to 100. With row 2 and a roll of 50: 50 is not below 0, 50 is
            // not below 15, the remainder of 35 is below 40, so the result is rare.
            itemChance -= rarityRate.legendary;
            if (itemChance < rarityRate.epic)
            {
                _ = itemListEpic.FindAll(_item => !removedItems.Contains(_item)).ToList().Random();
            }
            else
            {
                itemChance -= rarityRate.epic;
                if (itemChance < rarityRate.rare)
                {
                    _ = itemListRare.FindAll(_item => !removedItems.Contains(_item)).ToList().Random();
                }
                else
                {
                    itemChance -= rarityRate.rare;
                    if (itemChance < rarityRate.common)
                    {
                        _ = itemListCommon.FindAll(_item => !removedItems.Contains(_item)).ToList().Random();
                    }
                    else
                    {
                        // A roll past every band also yields a common item.
                        _ = itemListCommon.FindAll(_item => !removedItems.Contains(_item)).ToList().Random();
                    }
                }
            }
        }

        return _;
    }

    /// <summary>
    /// The caller must keep _index within 0 to 4, which is the range GetRandomItemBasedOnProgress
    /// clamps to.
    /// </summary>
    public (int legendary, int epic, int rare, int common) GetRarityRatePerNodeUsingLayer(int _index)
    {
        return rarityRatePerNode[_index];
    }

    public ItemData GetRandomEventItem()
    {
        // The pool stores positions in itemList, not item IDs.
        return itemList[itemListEventPoolIndex.Random()];
    }

    public ItemData GetItem(int index)
    {
        // Out-of-range positions give null instead of throwing.
        if (index < 0 || index >= itemList.Count)
        {
            return null;
        }

        return itemList[index];
    }
    
    public ItemData GetItemByID(string id)
    {
        // Linear search on the string ID. It returns null when nothing matches.
        return itemList.Where(x => x.ID == id).FirstOrDefault();
    }

    public void RegisterPartyAttributeItem(string attributeKey, AttributeValue value)
    {
        // An existing key is combined with AttributeValue's + operator, so several items boosting
        // the same attribute add up.
        if (partyAttributeValues.TryGetValue(attributeKey, out AttributeValue current))
        {
            partyAttributeValues[attributeKey] += value;

        }
        else
        {
            partyAttributeValues.Add(attributeKey, value);
        }

        OnPartyAttributeChange?.Invoke(attributeKey, value, false);
    }

    public void RemovePartyAttributeItem(string attributeKey, AttributeValue value)
    {
        // A key with no entry is treated as a zero value, so removing it produces the negative of
        // value.
        if (!partyAttributeValues.TryGetValue(attributeKey, out AttributeValue current))
        {
            partyAttributeValues[attributeKey] = new AttributeValue();
            current = new AttributeValue();
        }

        AttributeValue newValue = current - value;
        // An entry whose Flat and Mult both come out to zero is dropped, so cancelled-out bonuses
        // leave no key behind.
        if (newValue.Flat == 0 && newValue.Mult == 0)
        {
            //Remove Item tho if empty.
            partyAttributeValues.Remove(attributeKey);
        }
        else
        {
            partyAttributeValues[attributeKey] = newValue;
        }

        OnPartyAttributeChange?.Invoke(attributeKey, value, true);
    }

    /// <summary>
    /// Returns the live dictionary, so edits by callers change the party totals directly.
    /// </summary>
    public Dictionary<string, AttributeValue> GetPartyAttributeValues() => partyAttributeValues;
    /// <summary>
    /// A missing key reads as a default AttributeValue and adds nothing to the dictionary.
    /// </summary>
    public AttributeValue GetPartyAttributeValue(string attKey) => partyAttributeValues.TryGetValue(attKey, out AttributeValue value) ? value : new AttributeValue();

    public void RegisterPartySkillItem(GameObject skill)
    {
        partySkills.Add(skill);
    }

    /// <summary>
    /// New collections replace the old ones, so a dictionary taken earlier from
    /// GetPartyAttributeValues keeps its old contents.
    /// </summary>
    public void Clear()
    {
        partyAttributeValues = new();
        partySkills = new();
    }

    public void LoadPartyItems()
    {
        var equippedStats = PartyData.Instance.GetAllEquippedPartyStats();
        foreach(var equipItemStats in equippedStats)
        {
            // The equipped stats are added on top of what is already registered. A key that is
            // already present is summed instead of replaced.
            if(!partyAttributeValues.TryAdd(equipItemStats.Key, equipItemStats.Value))
            {
                partyAttributeValues[equipItemStats.Key] += equipItemStats.Value;
            }
        }
    }

    //It receives the entity to apply or straight to the attribute controller
    public void ReceivePartyItems(EntityController entity, float scale = 1f)
    {
        // Attributes are applied first, then one copy of each party skill prefab is created as a
        // child of the entity.
        var attributeController = entity.GetComponent<AttributeController>();
        ReceivePartyItems(attributeController, scale);

        foreach (var skill in partySkills)
        {
            Instantiate(skill, entity.transform);
        }
    }

    public void ReceivePartyItems(AttributeController attributeController, float scale = 1f)
    {
        foreach (var attributeKVP in partyAttributeValues)
        {
            // Each bonus is multiplied by scale before it is applied. A scale of 0.5 gives half of
            // every party bonus.
            AttributeValue scaleValue = attributeKVP.Value * scale;
            attributeController.AddAttributeValue(attributeKVP.Key, scaleValue);
        }
    }

    public void SaveItemPoolStatus()
    {
        // Keys are read from index 0 up to the first missing one, so the old entries are deleted
        // first. Otherwise, shrinking from 5 bans to 3 would leave bannedItem3 and bannedItem4
        // behind to be loaded again.
        int _index = 0;
        while (PlayerPrefs.GetString("bannedItem" + _index.ToString(), "") != "")
        {
            PlayerPrefs.DeleteKey("bannedItem" + _index.ToString());
            _index++;
        }
        _index = 0;
        while (PlayerPrefs.GetString("favoritedItem" + _index.ToString(), "") != "")
        {
            PlayerPrefs.DeleteKey("favoritedItem" + _index.ToString());
            _index++;
        }

        _index = 0;
        foreach (ItemData item in removedItems)
        {
            // Items are saved by Name, which is what LoadItemPoolStatus matches on.
            PlayerPrefs.SetString("bannedItem" + _index.ToString(), item.Name);
            _index++;
        }

        _index = 0;
        foreach (ItemData item in favoritedItems)
        {
            PlayerPrefs.SetString("favoritedItem" + _index.ToString(), item.Name);
            _index++;
        }

        WickedSaveManager.Instance.SaveAll();
    }

    public void LoadItemPoolStatus()
    {
        int _index = 0;
        bool itemFound = false;
        removedItems.Clear();
        // Reading stops at the first missing or empty key. Names not found in itemList are
        // skipped.
        while (PlayerPrefs.GetString("bannedItem" + _index.ToString(), "") != "")
        {
            itemFound = false;
            foreach (var item in itemList)
            {
                // itemFound keeps a name that several catalogue items share from adding more than
                // the first of them.
                if (item.Name == PlayerPrefs.GetString("bannedItem" + _index.ToString(), "") && !itemFound)
                {
                    itemFound = true;
                    if (!removedItems.Contains(item))
                    {
                        removedItems.Add(item);
                    }
                }
            }
            _index++;
        }

        _index = 0;
        itemFound = false;
        favoritedItems.Clear();
        while (PlayerPrefs.GetString("favoritedItem" + _index.ToString(), "") != "")
        {
            itemFound = false;
            foreach (var item in itemList)
            {
                if (item.Name == PlayerPrefs.GetString("favoritedItem" + _index.ToString(), "") && !itemFound)
                {
                    itemFound = true;
                    if (!favoritedItems.Contains(item))
                    {
                        favoritedItems.Add(item);
                    }
                }
            }
            _index++;
        }
    }
}

/// <summary>
/// Serializable so Unity can edit and save Key/Skill pairs inside other serialized objects.
/// </summary>
[System.Serializable]
public class ItemSkillKey
{
    public string Key;
    public GameObject Skill;
}
