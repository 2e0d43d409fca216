/*
 * Keeps the party roster that lasts across scenes: a list of hero slots where index 4 holds the
 * king and null entries mark empty positions, with hero and item objects parented under two holder
 * transforms. SetUp builds a fresh roster. LoadAndRegister runs two frames after Start begins,
 * rebuilds the roster from the save manager's stored JSON and registers the object, so
 * GetSavableData can later write the same slot layout back. Empty slots are saved and loaded as
 * JSON nulls, so positions survive a save and load.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using BRAVETOR.Utilities;
using Newtonsoft.Json.Linq;

public class PartyData : MonoBehaviour, IWickedSaveable
{
    [SerializeField] private bool debug;
    [SerializeField] private HeroDataRework kingPrefab;
    public List<HeroDataRework> HeroesRework = new List<HeroDataRework>();
    public Transform HeroHolder;
    public Transform ItemHolder;
    public static PartyData Instance;
    private BagData bagData;

    private void Awake()
    {
        // The first instance survives scene loads; any later copy destroys its whole GameObject,
        // so only one roster exists.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        bagData = GetComponent<BagData>();
    }

    private IEnumerator Start()
    {
        // Waiting two frames lets the Start methods of other objects in the loaded scene run
        // before the save data is read.
        yield return null;
        yield return null;
        LoadAndRegister();
    }

    public static PartyData GetInstance() { return Instance; }

    public void SetUp()
    {
        // Destroy takes effect at the end of the frame, so the old hero children still exist until
        // then.
        HeroesRework.Clear();
        foreach (Transform child in HeroHolder)
        {
            Destroy(child.gameObject);
        }

        // With no king prefab the roster is left empty rather than filled with five slots.
        if (kingPrefab == null)
            return;
        var king = Instantiate(kingPrefab,HeroHolder);
        king.GetComponent<TooltipAttributeOperator>().EnterParty(true);
        // Five slots with the king last; on this roster GetEmptyHeroPosition returns 0.
        HeroesRework.AddRange(new []{null, null,null, null, king});
    }

    public void RemoveHeroFromParty(int _index, bool _keepItems = false)
    {
        // Items go to the bag before the hero is destroyed. The slot is set to null rather than
        // removed, so other heroes keep their indices. The slot must hold a hero.
        if(_keepItems)
            HeroesRework[_index].SendItemsToBag();
        Destroy(HeroesRework[_index].gameObject);
        HeroesRework[_index] = null;
    }
    public HeroDataRework GetHeroInPosition(int _index)
    {
        return HeroesRework[_index];
    }
    public int GetEmptyHeroPosition()
    {
        for(int i = 0; i < HeroesRework.Count; i++)
        {
            // Unity's bool conversion also treats destroyed heroes as empty. Returns the first
            // free index, or -1 when every slot is filled.
            if(!HeroesRework[i])
            {
                return i;
            }
        }
        return -1;
    }

    public List<AttKeyValue> GetAllEquippedPartyStats()
    {
        var list = new List<AttKeyValue>();
        foreach (var h in HeroesRework)
        {
            if (h == null)
                continue;
            
            foreach (var i in h.Items)
            {
                // Each item computes its party stats relative to the hero carrying it.
                if (i != null)
                    list.AddRange(i.GetPartyStats(h.GetComponent<EntityController>()));
            }
        }

        return list;
    }

    public string GetKey()
    {
        return "PartyData";
    }

    public void LoadAndRegister()
    {
        if (!WickedSaveManager.Instance)
            return;

        // Registration comes before any data check, so the party is saved later even when nothing
        // was stored yet.
        WickedSaveManager.Instance.RegisterSaveable(this);
        JObject data = new JObject();
        if (WickedSaveManager.Instance.Data.TryGetValue(GetKey(), out JToken loadData))
        {
            data = (JObject)loadData;
        }

        // Missing or empty data leaves the current roster untouched.
        if (data.Count == 0)
            return;

        if (!data.TryGetValue("heroData", out JToken heroData))
            return;

        HeroesRework.Clear();
        // Example: a stored array [null, null, heroA, null, king] rebuilds a five-slot list with
        // heroA at 2 and the king at 4.
        var heroes = heroData.ToObject<List<SaveHeroData>>();
        foreach (var h in heroes)
        {
            // position in party
            if (h == null)
            {
                HeroesRework.Add(null);
                continue;
            }
            
            var heroPrefab = HeroDataManager.Instance.GetHeroByID(h.ID);
            var hero = Instantiate(heroPrefab, HeroHolder);
            hero.SetLevelLoad(h);
            TooltipAttributeOperator o = hero.GetComponent<TooltipAttributeOperator>();
            // These flags are set before EnterParty so they are already in place when it runs.
            o.DontLoadArmor = true;
            o.IsLoading = true;
            o.EnterParty(true);
            AttributeController att = hero.GetComponent<AttributeController>();
            att.LoadSavableData(h.Attributes);
            // Stored level minus one, the same offset PartyController applies through SetLevel.
            att.level = h.Level - 1;
            hero.Items.Clear();
            foreach (var s in h.Items)
            {
                // Empty slots and IDs with no matching prefab both become null entries, which
                // keeps each item at its saved slot index.
                var itemPrefab = s != null ? ItemManager.Instance.GetItemByID(s.ID) : null;
                if (itemPrefab == null)
                {
                    hero.Items.Add(null);
                    continue;
                }

                var item = Instantiate(itemPrefab, ItemHolder);
                if (item.TryGetComponent(out AttributeController iatt))
                {
                    iatt.LoadSavableData(s.Attributes);
                }                
                hero.Items.Add(item);
            }
            HeroesRework.Add(hero);
        }
    }

    public JObject GetSavableData()
    {
        JObject data = new JObject();
        var heroes = new JArray();
        foreach (HeroDataRework h in HeroesRework)
        {
            // Empty slots are written as JSON null so LoadAndRegister restores the same positions.
            if (!h)
            {
                heroes.Add(null);
                continue;
            }
            var heroData = new SaveHeroData
            {
                ID = h.ID,
                Level = h.Level,
                Tokens = h.Tokens,
                LoopLevel = h.LoopLevel
            };
            AttributeController att = h.GetComponent<AttributeController>();
            heroData.Attributes = att.GetSavableData();
            heroData.Items.Clear();
            foreach (var i in h.Items)
            {
                if (i == null)
                {
                    heroData.Items.Add(null);
                    continue;
                }

                var itemData = new SaveItemData
                {
                    ID = i.ID,
                };
                if (i.TryGetComponent(out AttributeController iatt))
                {
                    itemData.Attributes = iatt.GetSavableData();
                }

                heroData.Items.Add(itemData);
            }
            heroes.Add(JToken.FromObject(heroData));
        }
        data.Add("heroData", heroes);
        return data;
    }

}
