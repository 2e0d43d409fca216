/*
 * Holds a hero's identity, level progress, three item slots and descriptive texts, and raises
 * events when level, loop level or items change. Each AddXP adds one token, and reaching
 * tokensToLevel spends the tokens on a level. Past maxLevel, tokens raise LoopLevel up to a cap of
 * maxLevel plus two per map loop, unless creative mode is on. The item methods equip or unequip on
 * the EntityController of the same object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroDataRework : MonoBehaviour, ItemOwner
{
    // Basic info
    public string ID;
    public string Name;
    public Sprite Sprite;
    public Sprite PetSprite;
    public bool Petable = false;
    public Health HeroPrefab;
    public Health ShadowHeroPrefab;
    public ZoneId Zone;

    // Synergies
    public List<SynergyData> HeroSynergies;

    //End level stats
    public Dictionary<string, float> EndLevelStats;

    //Player + Loop Level
    [SerializeField] private int level = 1;
    public int Level { 
        get => level; 
        // Only this setter raises OnLevelChange. SetLevelLoad writes the field directly and raises
        // nothing.
        set
        {
            level = value;
            OnLevelChange?.Invoke(level);
        }
    }
    /// <summary>
    /// Direct writes to this field raise no event. AddLoopXP and SetMaxLoopLevel raise
    /// OnLoopLevelChange themselves.
    /// </summary>
    public int LoopLevel = 0;

    //Events
    public Action<int> OnLevelChange;
    public Action<int> OnLoopLevelChange;

    //XP
    public int Tokens = 0;
    private int tokensToLevel = 5;
    public int TokensForNextLevel => tokensToLevel;

    //Items
    public List<ItemData> Items = new List<ItemData>() { null, null, null };

    public CyclopsItemUpgrade cyclopsItemUpgrade;

    //Descriptions
    [TextArea(1, 20)] public string TooltipText;
    [TextArea(1, 20)] public string TooltipTextExtended;
    [TextArea(1, 5)] public string FlavorText;

    /// <summary>
    /// Base level cap; loop levels count on top of it.
    /// </summary>
    private int maxLevel = 3;
    private EntityController entityController;

    //Events
    public Action<ItemData, ItemData> OnItemChange;

    private void Awake()
    {
        entityController = GetComponent<EntityController>();
    }

    /// <summary>
    /// Example at Level 1 with Tokens 4 and tokensToLevel 5: Tokens becomes 5, is spent back to 0,
    /// and Level becomes 2.
    /// </summary>
    public bool AddXP()
    {
        // Set to Max Level, Go to Loop Level    
        if (Level == maxLevel) return AddLoopXP();

        Tokens++;
        if (Tokens >= tokensToLevel)
        {
            Tokens -= tokensToLevel;
            Level++;

        }
        return true;
    }
    private bool AddLoopXP()
    {
        // Example: with currentLoop 1, the total cap is 5. At Level 3 and LoopLevel 2, further XP
        // returns false unless the CreativeMode pref is 1.
        if (IsMaxLevel() && PlayerPrefs.GetInt("CreativeMode", 0) != 1) return false;
        Tokens++;
        if (Tokens >= tokensToLevel)
        {
            Tokens -= tokensToLevel;
            LoopLevel += 1;
            OnLoopLevelChange?.Invoke(LoopLevel);
        }
        return true;
    }

    public void SetMaxLoopLevel()
    {
        // Example: LoopLevel 1 and currentLoop 2 raise LoopLevel to 4, firing the event three
        // times.
        for (int i = LoopLevel; i < MapGlobalInfo.currentLoop * 2; i++)
        {
            LoopLevel += 1;
            OnLoopLevelChange?.Invoke(LoopLevel);
        }
    }

    public int GetTotalLevel()
    {
        return Level + LoopLevel;
    }    
    
    public int GetTotalMaxLevel()
    {
        return maxLevel + MapGlobalInfo.currentLoop * 2;
    }

    public bool IsMaxLevel()
    {
        return GetTotalLevel() >= GetTotalMaxLevel();
    }

    public ItemData GetItemInIndex(int _index)
    {
        // The index is not checked and must be within the list.
        return Items[_index];
    }

    public void SetItemInIndex(ItemData itemData, int _index)
    {
        // This does not equip anything itself. Listeners of OnItemChange, such as
        // TooltipAttributeOperator, equip the new item and unequip the old one.
        var oldItem = Items[_index];
        Items[_index] = itemData;
        OnItemChange?.Invoke(itemData, oldItem);
    }

    public void AddItem(ItemData itemData)
    {
        // Uses the first empty slot. When all slots are full, the item is neither stored nor
        // equipped.
        var itemIndex = Items.FindIndex(x => x == null);
        if (itemIndex < 0) return;
        itemData.EquipItem(entityController);
        Items[itemIndex] = itemData;
    }

    public void RemoveItem(ItemData itemData)
    {
        var itemIndex = Items.FindIndex(x => x == itemData);
        if (itemIndex < 0) return;
        // Every removal path here calls EquipItem with true.
        itemData.EquipItem(entityController, true);
        Items[itemIndex] = null;
    }

    public void SendItemsToBag()
    {
        // Unequips each held item and sends it to the bag; the slots themselves are left
        // unchanged.
        foreach (var item in Items)
        {
            if (item == null) continue;
            item.EquipItem(entityController, true);
            BagData.Instance.SendItemToBag(item);
        }
    }

    public void SetLevelLoad(SaveHeroData savedData)
    {
        // Writes the level field directly, so no level event fires while loading.
        level = savedData.Level;
        LoopLevel = savedData.LoopLevel;
        Tokens = savedData.Tokens;
    }

    [ContextMenu("Add 5 XP")]
    public void Add5XP()
    {
        // Calls AddXP tokensToLevel times, which gains one level when no level cap is hit.
        for (int i = 0; i < tokensToLevel; i++)
        {
            AddXP();
        }
    }
}
