/*
 * Shop state kept across scene loads: gold, reroll cost, the lock flag, the heroes and items held
 * by the shop lock, and synergy token stacks. Gold changes go through ChangeGold, which raises
 * OnGoldChange for UI such as the gold counter. Two frames after start it registers with
 * WickedSaveManager and rebuilds its state from the "ShopData" JSON entry. Locked heroes and items
 * are instantiated as its own children, and GetSavableData writes the same keys back.
 */
using Newtonsoft.Json.Linq;
using Synergies;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShopData : MonoBehaviour, IWickedSaveable
{
    public bool Locked;
    public Action<int> OnGoldChange;
    public Action<bool> OnLockChange;
    public bool ShopSave;

    /// <summary>
    /// Starting gold; SetUp resets it to 3 and the reroll cost to 1.
    /// </summary>
    public int Gold = 3;
    public int RerollCost;
    public List<HeroDataRework> LockedHeroes = new List<HeroDataRework>();
    public List<ItemData> LockedItems = new List<ItemData>();
    /// <summary>
    /// Pairs of synergy and quantity, saved under "Tokens" by SynergyName.
    /// </summary>
    public List<(SynergyData, int)> Tokens = new List<(SynergyData, int)>();
    public bool CanRefreshShop = true;

    [SerializeField] AudioClip[] buy;
    [SerializeField] AudioClip buyBig;

    public static ShopData Instance;
    /// <summary>
    /// Compared with the active scene's name when saving to set ShopSave.
    /// </summary>
    string shopSceneName = "Shop Rework";

    void Awake()
    {
        // Only the first instance lives. Later copies, such as one in a reloaded scene, destroy
        // themselves, and the survivor is kept across scene loads.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator Start()
    {
        // Resumes two frames later, so loading runs after objects present at scene load have run
        // Awake and Start.
        yield return null;
        yield return null;

        LoadAndRegister();
    }

    public void SetUp()
    {
        Gold = 3;
        RerollCost = 1;
        LockedHeroes.Clear();
        LockedItems.Clear();
        Tokens.Clear();
    }

    public void ChangeGold(int value, bool playSound = false)
    {
        // The sound depends on size: a change of more than 3 either way, such as -5, plays buyBig,
        // and smaller changes play a random buy clip.
        if (playSound)
            AudioMenuOpener.PlayDirect(Mathf.Abs(value) > 3 ? buyBig : buy.Random());

        // With CreativeMode set to 1 in PlayerPrefs the gold value never changes, but OnGoldChange
        // still fires with the current value.
        if (!(PlayerPrefs.GetInt("CreativeMode", 0) == 1))
            Gold += value;

        OnGoldChange?.Invoke(Gold);
    }

    public void SetLocked(bool value)
    {
        Locked = value;
        OnLockChange?.Invoke(value);
    }

    /// <summary>
    /// A hard clear also destroys every child object, which are the heroes and items instantiated
    /// by earlier loads; a soft clear only empties the lists.
    /// </summary>
    public void ClearData(bool hard = true)
    {
        LockedItems.Clear();
        LockedHeroes.Clear();

        if (!hard) return;

        foreach (Transform child in transform)
            Destroy(child.gameObject);
    }

    public string GetKey()
    {
        return "ShopData";
    }

    public void LoadAndRegister()
    {
        // Without a save manager nothing is registered or loaded, and the current values stay.
        if (!WickedSaveManager.Instance)
            return;

        WickedSaveManager.Instance.RegisterSaveable(this);

        JObject data = new JObject();
        if (WickedSaveManager.Instance.Data.TryGetValue(GetKey(), out var jo))
            data = (JObject)jo;

        bool debugIt = false;

        // A missing or empty entry keeps the current values; only a non-empty entry leads to the
        // hard clear and reload.
        if (data.Count == 0)
        {
            if (debugIt)
                print("ShopData no data");

            return;
        }

        ClearData();

        if (data.TryGetValue("Locked", out var value))
        {
            Locked = (bool)value;

            if (debugIt)
                print("ShopData Locked: " + Locked);
        }

        if (data.TryGetValue("ShopSave", out value))
        {
            ShopSave = (bool)value;

            if (debugIt)
                print("ShopData ShopSave: " + ShopSave);
        }


        if (data.TryGetValue("Gold", out value))
        {
            Gold = (int)value;

            if (debugIt)
                print("ShopData Gold: " + Gold);
        }

        if (data.TryGetValue("RerollCost", out value))
        {
            RerollCost = (int)value;

            if (debugIt)
                print("ShopData RerollCost: " + RerollCost);
        }

        // Each saved hero is rebuilt from the prefab found by its ID, and unknown IDs are skipped.
        // The attribute controller gets a level one below the saved Level, and the hero gets three
        // empty item slots.
        if (data.TryGetValue("LockedHeroes", out value))
        {
            var list = (JArray)value;

            foreach (var item in list)
            {
                if (item == null) continue;
                var heroData = item.ToObject<SaveHeroData>();
                if (HeroDataManager.Instance.GetHeroByID(heroData.ID) == null) continue;
                var createHero = Instantiate(HeroDataManager.Instance.GetHeroByID(heroData.ID), transform);
                createHero.SetLevelLoad(heroData);
                createHero.GetComponent<TooltipAttributeOperator>().DontLoadArmor = true;

                var attControl = createHero.GetComponent<AttributeController>();
                attControl.LoadSavableData(heroData.Attributes);
                attControl.level = heroData.Level - 1;
                createHero.Items = new List<ItemData>() { null, null, null };
                LockedHeroes.Add(createHero);
            }

        }

        if (data.TryGetValue("LockedItems", out value))
        {
            var list = (JArray)value;

            // Items whose ID no longer resolves are dropped, and attributes load only when the
            // instantiated item has an AttributeController.
            foreach (var item in list)
            {
                var itemp = ItemManager.Instance.GetItemByID((string)item["ID"]);
                if (itemp)
                {
                    var createItem = Instantiate(itemp, transform);
                    if (createItem.TryGetComponent(out AttributeController attControl))
                    {
                        attControl.LoadSavableData(item["Attributes"].ToObject<List<AttKeyValue>>());
                    }

                    LockedItems.Add(createItem);
                }
            }
        }

        if (data.TryGetValue("Tokens", out value))
        {
            var list = (JArray)value;

            foreach (var item in list)
            {
                // Each token entry is looked up by synergy name and stored with its saved
                // quantity.
                var lockedToken = SynergyManager.Instance.GetSynergyByName((string)item["SynergyName"]);
                Tokens.Add((lockedToken, (int)item["Quantity"]));
            }
        }
    }

    public JObject GetSavableData()
    {
        var lockedHeroesArray = new JArray();
        foreach (var heroData in LockedHeroes)
        {
            // Null or destroyed entries are left out of the save.
            if (heroData == null) continue;

            var save = new SaveHeroData()
            {
                ID = heroData.ID,
                Level = heroData.Level,
                LoopLevel = heroData.LoopLevel,
                Tokens = heroData.Tokens,
            };

            var attControl = heroData.GetComponent<AttributeController>();

            save.Attributes = attControl.GetSavableData();

            lockedHeroesArray.Add(JToken.FromObject(save));
        }

        var lockedItemsArray = new JArray();
        foreach (var item in LockedItems)
        {
            if (item == null) continue;

            var save = new SaveItemData() { ID = item.ID };
            if (item.TryGetComponent(out AttributeController attControl))
            {
                save.Attributes = attControl.GetSavableData();
            }

            lockedItemsArray.Add(JToken.FromObject(save));
        }

        var lockedTokensArray = new JArray();
        foreach (var (item, qtd) in Tokens)
        {
            var save = new SaveTokenData() { SynergyName = item.Name, Quantity = qtd };

            lockedTokensArray.Add(JToken.FromObject(save));
        }

        // ShopSave is saved as true when saving from the shop scene, and once true it stays true,
        // since the stored flag is ORed in.
        var loadedScene = SceneManager.GetActiveScene();
        var data = new JObject
        {
            { "Locked", Locked },
            { "Gold", Gold },
            { "RerollCost", RerollCost },
            { "LockedHeroes", lockedHeroesArray },
            { "LockedItems", lockedItemsArray },
            { "Tokens", lockedTokensArray },
            { "ShopSave", loadedScene.name == shopSceneName || ShopSave }
        };


        return data;
    }
}
