/*
 * Tracks player achievements: it builds one AchievementDatas object per achievement from
 * Resources, keeps a JSON map of progress by achievement id, and advances that progress from
 * gameplay trigger methods. Every trigger goes through ApplyProgress or ReplaceProgressIfBigger,
 * which find the achievement by matching a key in KeysToAchievements at the same position and hand
 * the amount to its data object. Saving goes through WickedSaveManager: LoadAndRegister fills the
 * progress map and the combination lists, and GetSavableData packs them back up. Start runs the
 * load steps in a fixed order and then syncs with Steam by achievement index. Completion
 * notifications are queued in a list that a polling coroutine works through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using BRAVETOR.Utilities;
using BRAVETOR.Levels;
using Newtonsoft.Json.Linq;
using System.Linq;

public class AchievementManager : MonoBehaviour, IWickedSaveable
{
    /// <summary>
    /// Singleton reference set in Awake; any later copy destroys its own GameObject, so the first
    /// instance is the one that persists.
    /// </summary>
    public static AchievementManager Instance = null;
    public List<AchievementDatas> AchievementsDataList = new List<AchievementDatas>();
    /// <summary>
    /// Parallel to AchievementsDataList: entry i is the key for the achievement at position i.
    /// Matching ignores spaces and case, null entries never match, and achievements beyond the end
    /// of this list can't be matched at all.
    /// </summary>
    public List<string> KeysToAchievements = new List<string>();
    /// <summary>
    /// Progress values keyed by AchievementDatas.Id, the lowercased asset name. This object is what
    /// gets written to the save data.
    /// </summary>
    public JObject AchievementProgress = new JObject();
    /// <summary>
    /// Recomputed from scratch by UpdateTotalAchievements, so it is only current right after that
    /// call.
    /// </summary>
    public int CompletedAchievements;
    public GameObject prefabNotification;
    [SerializeField] Transform achievementSpawn;
    [SerializeField] GameObject achievementList;
    /// <summary>
    /// Live flag for the current run: TriggerNewHero clears it for any hero whose ID isn't
    /// "cleric", and TriggerResetRun sets it again.
    /// </summary>
    private bool onlyClericRun = true;
    /// <summary>
    /// Copy of onlyClericRun that goes into the save; GetSavableData refreshes it and
    /// LoadSavedAuxiliars copies it back.
    /// </summary>
    private bool savedOnlyClericRun = true;
    /// <summary>
    /// Distinct combination codes already counted toward "Father of Kaiju"; its count is also used
    /// to keep that progress in step.
    /// </summary>
    private JArray savedKaijuCombinations = new JArray();
    /// <summary>
    /// Distinct integer ids already counted toward "Forgotten Prayers", handled the same way as the
    /// kaiju list.
    /// </summary>
    private JArray savedMythicCombinations = new JArray();

    /// <summary>
    /// Notification currently on screen. The coroutine creates a new one only when this is null or
    /// destroyed (Unity null), so at most one is shown at a time.
    /// </summary>
    private AchievementNotification notificationObject;
    /// <summary>
    /// Notification queue: the coroutine only ever shows the front entry and keeps running while
    /// any entry remains.
    /// </summary>
    public List<AchievementDatas> notificationList = new List<AchievementDatas>();

    public void Awake()
    {
        // Unity's bool conversion treats a destroyed Instance as false, so a new manager can take
        // over if the old one has been destroyed.
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
    
    public void Show()
    {
        // Recounts first, so the list shows completions made since the last count.
        UpdateTotalAchievements();
        HelperExtras.Pause();
        achievementList.SetActive(true);
    }

    public void Hide()
    {
        HelperExtras.Unpause();
        achievementList.SetActive(false);
    }

    /// <summary>
    /// Waits two frames before loading so other objects' Awake and Start can run first;
    /// LoadAndRegister relies on WickedSaveManager.Instance and its Data being ready.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        yield return null;
        // Must come before LoadAchievements so AchievementProgress is already filled when each
        // data object is created and its LoadData runs.
        LoadAndRegister(); //We load into AchievementProgress
        LoadAchievements();
        UpdateTotalAchievements();
        // Runs last because it compares Steam state against the Completed and Progress values set
        // up by the earlier steps.
        LoadSteamAchieves();
    }

    public void UpdateTotalAchievements()
    {
        CompletedAchievements = 0;
        foreach(AchievementDatas a in AchievementsDataList)
        {
            if(a.Completed == true)
                CompletedAchievements += 1;
        }
    }

    /// <summary>
    /// Returns the Completed flag of the first achievement whose key matches, ignoring spaces and
    /// case, so "Kills With King" matches "killswithking". Returns false when nothing matches.
    /// </summary>
    public bool CheckIfCompleted(string _key)
    {
        int i = 0;
        foreach (AchievementDatas a in AchievementsDataList)
        {
            if (KeysToAchievements.Count > i)
            {
                if (KeysToAchievements[i] != null && KeysToAchievements[i].Replace(" ", "").ToLower() == _key.Replace(" ", "").ToLower())
                {
                    return a.Completed;
                }
            }
            i++;
        }
        return false;
    }

    /// <summary>
    /// Pairs the i-th text asset with the i-th sprite, so both Resources folders must hold the same
    /// number of assets in matching order; with fewer sprites than text assets the images[i] lookup
    /// throws. The position i also becomes the index used in Steam stat and achievement names.
    /// </summary>
    public void LoadAchievements()
    {
        //Load Data for Json
        Object[] textAssets = Resources.LoadAll("Achievements/Data", typeof(TextAsset));

        //Load Images
        Object[] images = Resources.LoadAll("Achievements/Image", typeof(Sprite));

        for (int i = 0; i < textAssets.Length; i++)
        {
            GameObject obj = new GameObject(textAssets[i].name, typeof(AchievementDatas));
            // Each data object is a child of this manager, so it survives scene loads together
            // with it.
            obj.transform.parent = transform;
            AchievementDatas ach = obj.GetComponent<AchievementDatas>();
            ach.Data = (TextAsset)textAssets[i];
            ach.Sprite = (Sprite)images[i];
            ach.Id = textAssets[i].name.ToLower();
            ach.index = i;
            ach.LoadData();
            AchievementsDataList.Add(ach);
        }
    }

    /// <summary>
    /// Resets every data object and sets its stored progress to 0, then empties the kaiju
    /// combination list.
    /// </summary>
    public void LockAll()
    {
        foreach (AchievementDatas a in AchievementsDataList)
        {
            a.Reset();
            AchievementProgress[a.Id] = 0;
        }
        savedKaijuCombinations.Clear();
    }
    
    public void UnlockAll()
    {
        // Fills the list with all sixteen combination codes, so later KaijuCombinations calls find
        // every code already present and add nothing.
        savedKaijuCombinations = new JArray {"01", "02", "03", "04", "11", "12", "13", "14", "21", "22", "23","24", "31", "32", "33", "34"};

        foreach (AchievementDatas a in AchievementsDataList)
        {
            a.SetCompleted();
            // Stores the full total, so a reload sees each achievement as finished.
            AchievementProgress[a.Id] = a.ProgressTotal;
        }
    }

    /// <summary>
    /// Does nothing while IsBlockedAchievements is true. The loop does not stop at the first match,
    /// so if two positions share a key, both achievements get the amount.
    /// </summary>
    public void ApplyProgress(string _key, int _amount)
    {
        if (IsBlockedAchievements()) return;

        int i = 0;
        foreach (AchievementDatas a in AchievementsDataList)
        {
            if (KeysToAchievements.Count > i)
            {
                if (KeysToAchievements[i] != null && KeysToAchievements[i].Replace(" ", "").ToLower() == _key.Replace(" ", "").ToLower())
                {
                    a.AddProgress(_amount);
                }
            }
            i++;
        }
    }

    /// <summary>
    /// Uses the same blocking and key matching as ApplyProgress, but passes the amount on as a
    /// candidate maximum rather than an increment.
    /// </summary>
    public void ReplaceProgressIfBigger(string _key, int _amount)
    {
        if (IsBlockedAchievements()) return;
        
        int i = 0;
        foreach (AchievementDatas a in AchievementsDataList)
        {
            if (KeysToAchievements.Count > i)
            {
                if (KeysToAchievements[i] != null && KeysToAchievements[i].Replace(" ", "").ToLower() == _key.Replace(" ", "").ToLower())
                {
                    a.ReplaceProgressIfBigger(_amount);
                }
            }
            i++;
        }
    }

    /// <summary>
    /// Copies live Progress only for ids already in the map; an id not yet present is written as 0
    /// whatever its current Progress is.
    /// </summary>
    public void SaveNewProgress()
    {
        foreach (AchievementDatas a in AchievementsDataList)
        {
            string id = a.Id;
            if (AchievementProgress.ContainsKey(id))
            {
                AchievementProgress[id] = a.Progress;
            }
            else
            {
                AchievementProgress[id] = 0;
            }
        }
    }

    public void SaveSpecificProgress(AchievementDatas achievData)
    {
        string id = achievData.Id;
        // Writes the value whether or not the id was already present.
        AchievementProgress[id] = achievData.Progress;
    }

    /// <summary>
    /// Returns 0 for an id that has no stored entry.
    /// </summary>
    public int LoadAchievementProgress(AchievementDatas _ach)
    {
        if (AchievementProgress.ContainsKey(_ach.Id))
        {
            return (int)AchievementProgress[_ach.Id];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Steam stat names are built from the achievement's load index, e.g. index 5 gives "STAT_5".
    /// Nothing is sent unless SteamManager reports it is initialized, and StoreStats pushes the
    /// change to the server.
    /// </summary>
    public void SendToSteam(int _index, int _value)
    {
        if (!SteamManager.Initialized) return;
        
        Steamworks.SteamUserStats.SetStat("STAT_" + _index.ToString(), _value);
        Steamworks.SteamUserStats.StoreStats();
    }

    /// <summary>
    /// Unlocks "ACHIEVEMENT_" plus the load index on Steam and stores it right away; this does
    /// nothing when Steam isn't initialized.
    /// </summary>
    public void SendCompletationToSteam(int _index)
    {
        if (!SteamManager.Initialized) return;
        
        Steamworks.SteamUserStats.SetAchievement("ACHIEVEMENT_" + _index.ToString());
        Steamworks.SteamUserStats.StoreStats();
    }

    [ContextMenu("ResetAchievementsInSteam")]
    public void ResetAchievementsInSteam()//Only Used For Devs...
    {
        // Passing true clears achievements as well as stats for the current Steam user.
        Steamworks.SteamUserStats.ResetAllStats(true);
    }

    public void CreateNotification(AchievementDatas achievementData)
    {
        notificationList.Add(achievementData);
        // The coroutine is started only when the list goes from empty to one entry. While it is
        // already running, new entries just wait in the list, so a second loop is never started.
        if(notificationList.Count == 1)
        {
            StartCoroutine("DisplayNotificationOnScreenIfAnyInList");
        }

    }

    [ContextMenu("Force Notification")]
    public void ForceNotification()
    {
        CreateNotification(AchievementsDataList[Random.Range(0, AchievementsDataList.Count - 1)]);
    }

    /// <summary>
    /// Polls every half second. The loop ends only once the list is empty, so the front entry must
    /// be taken off the list for later entries to be shown.
    /// </summary>
    IEnumerator DisplayNotificationOnScreenIfAnyInList()
    {
        while(notificationList.Count > 0)
        {
            if(!notificationObject)
            {
                notificationObject = Instantiate(prefabNotification, achievementSpawn.position, Quaternion.identity, achievementSpawn.transform).GetComponent<AchievementNotification>();
                notificationObject.SetupAchievementNotification(notificationList[0]);
            }

            yield return new WaitForSeconds(0.5f);
        }
    }
        #region Trigger Region

        public void TriggerUnitInCoolboyTornado(EntityController _entity)
    {
        ApplyProgress("Sharknado", 1);
    }

    public void TriggerUnityKilled(GameObject _target, int _heroIndex = -1)
    {
        // KillsWithKing counts any kill made with _heroIndex 4, whatever the target is; the second
        // check also needs an EntityController on the target tagged "king".
        if (_heroIndex == 4)
        {
            //King Head !!! (count king -1)
            ApplyProgress("KillsWithKing", 1);
        }
        //Target is King || _heroIndex is King Head
        if (_heroIndex == 4 && _target.GetComponent<EntityController>().Tags.Contains("king"))
        {
            ApplyProgress("KillTheShadowKingWithKing", 1);
        }
    }

    public void TriggerLevelComplete(bool _victory)
    {
        // These checks are independent, so one call can advance more than one achievement, e.g. an
        // elite victory on layer 1 advances both WinNode01 and WinEliteNode.
        if(MapGlobalInfo.actualLayer == 1 && _victory)
        {
            ApplyProgress("WinNode01", 1);
        }
        if(MapGlobalInfo.actualLayer == 0 && !_victory)
        {
            ApplyProgress("LoseNode01", 1);
        }

        //Win Normal or Prime Difficulty Elite
        if (MapGlobalInfo.actualNode == NodeTypes.Elite && _victory)
        {
            ApplyProgress("WinEliteNode", 1);
        }
    }

    public void TriggerDamageDelt(int _damage)
    {
        // Keeps only the largest single damage value reported, not a running total.
        ReplaceProgressIfBigger("Imp1", _damage);
    }

    public void TriggerDefeatBoss()
    {
        // True only if no hero other than a cleric joined this run (see TriggerNewHero).
        if (onlyClericRun)
        {
            ApplyProgress("OnlyClericRun", 1);
        }

        // Each hero check needs at least two heroes at level 3 whose Name starts with the given
        // text. The match is case-sensitive and keeps the spaces, so "Frost Witch" must match the
        // hero name exactly at its start.
        if (NumberOfHeroesInParty("Captain", 3) >= 2)
        {
            ApplyProgress("Captain1", 1);
        }
        if (NumberOfHeroesInParty("Viking", 3) >= 2)
        {
            ApplyProgress("Viking", 1);
        }
        if (NumberOfHeroesInParty("Frost Witch", 3) >= 2)
        {
            ApplyProgress("FrostWitch", 1);
        }
        if (NumberOfHeroesInParty("Sharkmancer", 3) >= 2)
        {
            ApplyProgress("Sharkmancer", 1);
        }
        if (NumberOfHeroesInParty("Deep Cultist", 3) >= 2)
        {
            ApplyProgress("DeepCultist", 1);
        }
        if (NumberOfHeroesInParty("Huntress", 3) >= 2)
        {
            ApplyProgress("Huntress", 1);
        }
        if (NumberOfHeroesInParty("Druid", 3) >= 2)
        {
            ApplyProgress("Druid", 1);
        }
        if (NumberOfHeroesInParty("Oni", 3) >= 2)
        {
            ApplyProgress("Oni", 1);
        }
        if (NumberOfHeroesInParty("Ronin", 3) >= 2)
        {
            ApplyProgress("Ronin", 1);
        }
        if (NumberOfHeroesInParty("Medusa", 3) >= 2)
        {
            ApplyProgress("Medusa", 1);
        }
        if (NumberOfHeroesInParty("Cyclops", 3) >= 2)
        {
            ApplyProgress("Cyclops", 1);
        }

        // NumberOfHeroesWithoutSynergy skips kings while NumberOfHeroes counts them. For example,
        // a King plus one hero with Frenzy gives 0 and 2, which advances "4frenzy"; a King on his
        // own gives 0 and 1, which advances nothing.
        if (NumberOfHeroesWithoutSynergy("frenzy") == 0 && NumberOfHeroes() > 1)
        {
            ApplyProgress("4frenzy", 1);
        }
        if (NumberOfHeroesWithoutSynergy("heavenly") == 0 && NumberOfHeroes() > 1)
        {
            ApplyProgress("4heavenly", 1);
        }
        if (NumberOfHeroesWithoutSynergy("shadybusiness") == 0 && NumberOfHeroes() > 1)
        {
            ApplyProgress("4shadybusiness", 1);
        }
        if (NumberOfHeroesWithoutSynergy("strategist") == 0 && NumberOfHeroes() > 1)
        {
            ApplyProgress("4strategist", 1);
        }
        if (NumberOfHeroesWithoutSynergy("hothands") == 0 && NumberOfHeroes() > 1)
        {
            ApplyProgress("4hothands", 1);
        }
        if (NumberOfHeroesWithoutSynergy("protagonist") == 0 && NumberOfHeroes() > 1)
        {
            ApplyProgress("4protagonist", 1);
        }
        if (NumberOfHeroesWithoutSynergy("cold") == 0 && NumberOfHeroes() > 1)
        {
            ApplyProgress("4cold", 1);
        }
        if (NumberOfHeroesWithoutSynergy("deep") == 0 && NumberOfHeroes() > 1)
        {
            ApplyProgress("4deep", 1);
        }
        if (NumberOfHeroesWithoutSynergy("woodlander") == 0 && NumberOfHeroes() > 1)
        {
            ApplyProgress("4woodlander", 1);
        }
        if (NumberOfHeroesWithoutSynergy("yokai") == 0 && NumberOfHeroes() > 1)
        {
            ApplyProgress("4yokai", 1);
        }
        if (NumberOfHeroesWithoutSynergy("mythic") == 0 && NumberOfHeroes() > 1)
        {
            ApplyProgress("4mythic", 1);
        }

        // Only the zone the boss was beaten in is advanced, since the zone value matches at most
        // one of these checks.
        if (MapGlobalInfo.zone == ZoneId.Forest)
        {
            ApplyProgress("Boss1", 1);
        }
        if (MapGlobalInfo.zone == ZoneId.Frost)
        {
            ApplyProgress("Boss2", 1);
        }
        if (MapGlobalInfo.zone == ZoneId.Deep)
        {
            ApplyProgress("Boss3", 1);
        }
        if (MapGlobalInfo.zone == ZoneId.Koiland)
        {
            ApplyProgress("Boss4", 1);
        }
        if (MapGlobalInfo.zone == ZoneId.Dreek)
        {
            ApplyProgress("Boss5", 1);
        }
    }

    public int NumberOfHeroes()
    {
        int total = 0;
        // HeroesRework can hold empty slots, so only non-null heroes (by Unity's null check) are
        // counted.
        foreach(HeroDataRework hero in PartyData.Instance.HeroesRework)
        {
            if(hero) total++;
        }
        return total;
    }
    
    public int NumberOfHeroesInParty(string _name, int _level)
    {
        int total = 0;
        foreach (HeroDataRework hero in PartyData.Instance.HeroesRework)
        {
            if(!hero) continue;
            if (hero.Name.StartsWith(_name) && hero.Level == _level)
            {
                total++;
            }
        }

        return total;
    }
    /// <summary>
    /// Counts matching synergies rather than heroes, so a hero with two matching synergies adds 2.
    /// Synergy names are lowercased and stripped of spaces before the prefix test, so _name has to
    /// be lowercase with no spaces.
    /// </summary>
    public int NumberOfHeroesWithSynergy(string _name)
    {
        int total = 0;
        foreach (HeroDataRework hero in PartyData.Instance.HeroesRework)
        {
            if(!hero) continue;
            foreach (SynergyData synergy in hero.HeroSynergies)
            {
                if (synergy.Name.ToLower().Replace(" ", "").StartsWith(_name))
                {
                    total++;
                }
            }
        }
        return total;
    }
    /// <summary>
    /// Counts the non-king heroes that have no synergy starting with _name. The flag is reset after
    /// each hero so one hero's match doesn't carry over to the next.
    /// </summary>
    public int NumberOfHeroesWithoutSynergy(string _name)
    {
        int total = 0;
        bool containsSynergy = false;
        foreach (HeroDataRework hero in PartyData.Instance.HeroesRework)
        {
            if(!hero) continue;
            if(hero.Name.ToLower().Replace(" ", "").StartsWith("king")) continue;
            
            foreach (SynergyData synergy in hero.HeroSynergies)
            {
                if (synergy.Name.ToLower().Replace(" ", "").StartsWith(_name))
                {
                    containsSynergy = true;
                }
            }
            if(!containsSynergy)
            {
                total++;
            }

            containsSynergy = false;
        }
        return total;
    }

    public void TriggerNewHero(HeroDataRework _hero)
    {
        // The match is exact and case-sensitive; any other ID, even a different spelling of
        // cleric, ends the cleric-only run.
        if(_hero.ID != "cleric")
        {
            onlyClericRun = false;
        }
    }

    public void TriggerHeroLevelUp(HeroDataRework _hero)
    {
        // Advances only when the hero reaches exactly level 3.
        if(_hero.Level == 3)
        {
            ApplyProgress("Level3Hero", 1);
        }
    }

    public void TriggerHeroReceivedItem(HeroDataRework _hero, ItemData _item)
    {

        if (!_hero) { return; }
        if (!_item) { return; }

        // Inception needs a level-3 Cleric to receive an item named Pocket Cleric. It uses
        // ReplaceProgressIfBigger with 1, so repeated triggers never push progress past 1.
        if (_hero.Name.StartsWith("Cleric") && _item.Name.StartsWith("Pocket Cleric") && _hero.Level == 3)//Max Level Cleric And Pocket Cleric
        {
            ReplaceProgressIfBigger("Inception", 1);
        }

        string[] captainItems = { "Forgotten Banner", "Chaplain's Pauldron", "Shattered Saber" };
        // The counts stay at zero unless the hero is a level-3 Captain, so the check below can
        // only pass for that hero, and only if all three items are held at once.
        int[] captainTotal = new[] { 0, 0, 0 };
        if (_hero.Name.StartsWith("Captain") && _hero.Level == 3)
        {
            foreach(ItemData item in _hero.Items){
                if(!item) continue;
                if (item.Name.StartsWith(captainItems[0]))
                {
                    captainTotal[0]++;
                }
                if (item.Name.StartsWith(captainItems[1]))
                {
                    captainTotal[1]++;
                }
                if (item.Name.StartsWith(captainItems[2]))
                {
                    captainTotal[2]++;
                }
            }
        }
        if(captainTotal[0] > 0 && captainTotal[1] > 0 && captainTotal[2] > 0)
        {
            ReplaceProgressIfBigger("Captain2", 1);
        }

        // Runs after every item handout, for the whole party and not just the hero who got the
        // item.
        TriggerCheckForStatusInShop();
    }

    private void TriggerCheckForStatusInShop()
    {
        //Stats cleric status and such in shop. Check if result is more than X with Replace IF Bigger
        foreach (HeroDataRework _heroTest in PartyData.Instance.HeroesRework)
        {
            if(!_heroTest) continue;
            AttributeController heroAttributes = _heroTest.GetComponent<AttributeController>();
            if (!heroAttributes) continue;
            
            // Starts one coroutine per hero that has an AttributeController; heroes without one
            // are skipped.
            StartCoroutine(DelayedCheck(heroAttributes));
        }
    }

    IEnumerator DelayedCheck(AttributeController _att)
    {
        // Waits one frame before reading, so attribute changes made later in the same frame are
        // counted. The null check then skips heroes destroyed during that frame.
        yield return null;
        if(_att)
        {
            // The thresholds are inclusive: 30 ap, 150 hp or 10 armor is enough. Each achievement
            // can reach progress 1 from any hero.
            if (_att.GetAttribute("ap").Value >= 30)
            {
                ReplaceProgressIfBigger("Hammer", 1);
            }
            if (_att.GetAttribute("hp").Value >= 150)
            {
                ReplaceProgressIfBigger("Necronomicrown", 1);
            }
            if (_att.GetAttribute("armor").Value >= 10)
            {
                ReplaceProgressIfBigger("RetromationItem", 1);
            }
        }
    }
    
    public void TriggerDefinedDamageDeltTankedHealed()
    {
        // Uses ProgressManager's run totals and checks for exactly zero damage taken or zero
        // damage dealt.
        if(ProgressManager.Instance.totalDamageTaken == 0)
        {
            ApplyProgress("NoDamage", 1);
        }
        if (ProgressManager.Instance.totalDamageDelt == 0)
        {
            ApplyProgress("NoDamageDelt", 1);
        }
    }

    public void TriggerMvPDefined(HeroDataRework _hero)
    {
        //Max Level Cleric
        if(_hero.Level == 3 && _hero.Name.StartsWith("Cleric"))
        {
            ApplyProgress("Cleric1", 1);
        }
    }

    public void TriggerResetRun()
    {
        onlyClericRun = true;
    }

    public void TriggerGotItemInInteractionNode(string _item)
    {
        // The item string is used directly as the achievement key, so an item only counts if some
        // achievement has a key equal to it, ignoring spaces and case.
        ApplyProgress(_item, 1);

        CheckForPlagueDocItems(_item);
    }

    public void CheckForPlagueDocItems(string _item)
    {
        // Prefix match, so "Item100" and "Item1000" both advance PlagueDocPotions.
        if (_item.StartsWith("Item98") ||
            _item.StartsWith("Item99") ||
            _item.StartsWith("Item100"))
        {
            ApplyProgress("PlagueDocPotions", 1);
        }
    }

    public void TriggerPatThePets()
    {
        ApplyProgress("PetTheDoggo", 1);
    }

    public void TriggerSellHeroToMaw()
    {
        ApplyProgress("FeedTheMaw", 1);
    }
    #endregion

    public bool IsBlockedAchievements(bool ignoreEndlessRestriction = false)
    {
        // Blocked in creative mode (the CreativeMode PlayerPrefs value is 1) or after the first
        // loop of endless play (currentLoop > 0). Every caller in this class uses the default, so
        // both conditions block.
        return PlayerPrefs.GetInt("CreativeMode", 0) == 1 || (!ignoreEndlessRestriction && MapGlobalInfo.currentLoop > 0);
    }

    [ContextMenu("Add Kaiju")]
    void TestKaiju()
    {
        KaijuCombinations("01");
    }

    public JArray GetKaijuProgress()
    {
        return savedKaijuCombinations;
    }

    public void KaijuCombinations(string kaijuCombination)
    {
        if (IsBlockedAchievements()) return;

        // Progress is first raised to the number of codes already saved, which keeps it from
        // falling behind the list. For example, with 3 saved codes and progress 2, progress
        // becomes 3; a new code is then added and progress goes to 4, while a code already in the
        // list stops at 3.
        ReplaceProgressIfBigger("Father of Kaiju", savedKaijuCombinations.Count);

        // Codes are compared as strings, so "01" and "1" count as different combinations.
        var arr = savedKaijuCombinations.Where(x => x.Value<string>() == kaijuCombination).FirstOrDefault();
        if (arr != null && arr.Type != JTokenType.Null) return;

        savedKaijuCombinations.Add(kaijuCombination);
        ApplyProgress("Father of Kaiju", 1);
    }
    
    [ContextMenu("Add Mythic")]
    void TestMythic()
    {
        MythicCombinations(1);
    }

    public JArray GetMythicProgress()
    {
        return savedMythicCombinations;
    }

    public void MythicCombinations(int id)
    {
        if (IsBlockedAchievements()) return;
        
        // Same sequence as KaijuCombinations: raise progress to the current count, then add and
        // count only ids not yet in the list.
        ReplaceProgressIfBigger("Forgotten Prayers", savedMythicCombinations.Count);

        var arr = savedMythicCombinations.Where(x => x.Value<int>() == id).FirstOrDefault();
        if (arr != null && arr.Type != JTokenType.Null) return;

        savedMythicCombinations.Add(id);
        ApplyProgress("Forgotten Prayers", 1);
    }

    #region Debug methods
    [ContextMenu("Reset Mythic")]
    void ResetMythic()
    {
        // Debug-only reset of the mythic list and its progress entry; it saves straight away
        // through WickedSaveManager and prints the values before and after.
        print("Progress " + AchievementProgress["achievement_096"]);
        print("savedMythicCombinations " + savedMythicCombinations.Count);
        savedMythicCombinations.Clear();
        AchievementProgress["achievement_096"] = 0;
        WickedSaveManager.Instance.SaveAll();
        print("Saved");
        print("Progress " + AchievementProgress["achievement_096"]);
        print("savedMythicCombinations " + savedMythicCombinations.Count);
    }
    #endregion
    
    public void LoadSavedAuxiliars()
    {
        // Restores the run flag from the save; it is only correct after LoadAndRegister has read
        // savedOnlyClericRun.
        onlyClericRun = savedOnlyClericRun;
    }

    public void ClearAuxiliars()
    {
        onlyClericRun = true;
    }

    [ContextMenu("Reset Kaiju")]
    void ResetKaiju()
    {
        // Debug counterpart of ResetMythic for the kaiju list and its progress entry.
        print("Progress " + AchievementProgress["achievement_084"]);
        print("savedKaijuCombinations " + savedKaijuCombinations.Count);
        savedKaijuCombinations.Clear();
        AchievementProgress["achievement_084"] = 0;
        WickedSaveManager.Instance.SaveAll();
        print("Saved");
        print("Progress " + AchievementProgress["achievement_084"]);
        print("savedKaijuCombinations " + savedKaijuCombinations.Count);
    }

    [ContextMenu("Print Kaiju")]
    void PrintKaiju()
    {
        foreach (JToken i in savedKaijuCombinations)
        {
            print(i);
        }
    }

    public string GetKey()
    {
        // Key under which this manager's data is stored in WickedSaveManager.Data.
        return "achievements";
    }

    public void LoadAndRegister()
    {
        // Registers before reading, so later saves include this object even if no data was found.
        WickedSaveManager.Instance.RegisterSaveable(this);
        JObject obj = new JObject();
        if(WickedSaveManager.Instance.Data.TryGetValue(GetKey(), out JToken t)) {
            obj = (JObject)t;
            // A stored object that isn't empty but has no "AchievementProgress" key is treated as
            // the progress map itself. It is wrapped with empty combination lists, and the cleric
            // flag is set to false.
            if(obj.Count > 0 && !obj.TryGetValue("AchievementProgress", out JToken ignored)) {
                obj = new JObject() {
                    { "AchievementProgress", obj },
                    { "savedKaijuCombinations", new JArray() },
                    { "savedMythicCombinations", new JArray() },
                    { "savedOnlyClericRun", false },
                };
            }
        }
        // Every field is optional: a missing key leaves the current default in place. With no
        // stored data at all, everything keeps its initial value.
        if(obj.TryGetValue("AchievementProgress", out JToken outJ)) {
            AchievementProgress = (JObject)outJ;
        }
        if(obj.TryGetValue("savedKaijuCombinations", out outJ)) {
            savedKaijuCombinations = (JArray)outJ;
        }
        if(obj.TryGetValue("savedMythicCombinations", out outJ)) {
            savedMythicCombinations = (JArray)outJ;
        }
        if(obj.TryGetValue("savedOnlyClericRun", out outJ)) {
            savedOnlyClericRun = (bool)outJ;
        }
    }

    public JObject GetSavableData()
    {
        // Copies the live flag first, so the save reflects the run in progress rather than the
        // last value loaded.
        savedOnlyClericRun = onlyClericRun;
        JArray _sorted = new JArray(savedKaijuCombinations.OrderBy(x => x.Value<string>()));
        // Both lists are sorted by their string value, so mythic ids come out in text order, e.g.
        // 10 before 2; the sorted copies don't change the lists in memory.
        JArray _sortedM = new JArray(savedMythicCombinations.OrderBy(x => x.Value<string>()));
        JObject saveObj = new JObject() {
            { "AchievementProgress", AchievementProgress },
            { "savedKaijuCombinations", _sorted },
            { "savedMythicCombinations", _sortedM },
            { "savedOnlyClericRun", savedOnlyClericRun },
        };
        return saveObj;
    }

    public void LoadSteamAchieves()
    {
        // Skips the sync unless Steam is initialized and the SteamRestore PlayerPrefs value is 1,
        // which is also its default when it has never been set.
        if (!SteamManager.Initialized || PlayerPrefs.GetInt("SteamRestore", 1) != 1) return;
        
        foreach (AchievementDatas _achi in AchievementsDataList)
        {
            bool aux;
            Steamworks.SteamUserStats.GetAchievement("ACHIEVEMENT_" + _achi.index, out aux);
            // If Steam has the achievement but it isn't done locally, it is marked complete here.
            // If it is done locally but not on Steam, the completion is sent to Steam. If neither
            // side has it, any local progress above 0 is sent as the stat.
            if (aux && !_achi.Completed)
            {
                _achi.SetCompleted();
            }
            else if (!aux && _achi.Completed)
            {
                SendCompletationToSteam(_achi.index);
            }
            else if (!aux && _achi.Progress > 0)
            {
                SendToSteam(_achi.index, _achi.Progress);
            }
        }
    }
}
