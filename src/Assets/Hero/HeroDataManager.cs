/*
 * Tracks which heroes are available, unlocked, locked or removed, keeps the removed list in
 * PlayerPrefs, and saves the current run's hero pool through WickedSaveManager. Start fills the
 * lists from the inspector, waits three frames, then loads saved data and rebuilds the lists from
 * achievement progress, the current zone and the removed heroes. GenerateRunHeroPool and
 * LoadRunHeroes build the run pool from the lists that result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HeroDataManager : MonoBehaviour, IWickedSaveable {
    [SerializeField] private bool onlyStandard;
    public static HeroDataManager Instance;
    public List<HeroDataRework> allHeroPool = new();

    [SerializeField] public List<HeroDataRework> heroes = new();
    [SerializeField] public List<UnlockableHero> unlockableHeroes = new();
    public List<HeroDataRework> removedHeroesPool = new();
    public List<HeroDataRework> possibleHeroes = new();
    [SerializeField] private List<HeroDataRework> defaultHeroes = new();
    [SerializeField] public List<HeroDataRework> lockedHeroes = new();
    public List<HeroDataRework> UnlockedHeroes { get; set; } = new();
    public int minimumHeroesInThePool = 12;

    /// <summary>
    /// A second instance destroys its own game object, so the first one stays as Instance across
    /// scene loads.
    /// </summary>
    private void Awake() {
        if (Instance) {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Runs as a coroutine so that the three frame waits come before LoadAndRegister and
    /// CheckUnlockedHeroes read the saved data.
    /// </summary>
    private IEnumerator Start() {
        foreach (var hero in heroes) possibleHeroes.Add(hero);

        UnlockedHeroes.AddRange(defaultHeroes);
        // Unlockables that are not already in the starting pool are marked locked here;
        // CheckUnlockedHeroes later removes the ones that become unlocked.
        foreach (var uh in unlockableHeroes)
            if (!possibleHeroes.Contains(uh.Hero))
                lockedHeroes.Add(uh.Hero);

        yield return null;
        yield return null;
        yield return null;
        LoadAndRegister();

        CheckUnlockedHeroes();
    }

    /// <summary>
    /// Reads names stored as removedHero0, removedHero1 and so on, and stops at the first index
    /// with no stored name. Each name adds only the first hero in possibleHeroes with that name;
    /// names with no match are skipped.
    /// </summary>
    public void LoadRemovedHeroes() {
        var i = 0;
        var found = false;
        removedHeroesPool.Clear();
        while (PlayerPrefs.GetString("removedHero" + i) != "") {
            found = false;
            foreach (var hero in possibleHeroes)
                if (hero.Name == PlayerPrefs.GetString("removedHero" + i) && !found) {
                    found = true;
                    removedHeroesPool.Add(hero);
                }

            i++;
        }
    }

    /// <summary>
    /// Existing keys are deleted first so that a shorter list leaves no old entries behind. For
    /// example, if 5 names were saved and 3 remain, removedHero3 and removedHero4 would otherwise
    /// still load.
    /// </summary>
    public void SaveRemovedHeroes() {
        var i = 0;


        while (PlayerPrefs.GetString("removedHero" + i) != "") {
            PlayerPrefs.DeleteKey("removedHero" + i);
            i++;
        }

        i = 0;
        foreach (var hero in removedHeroesPool) {
            PlayerPrefs.SetString("removedHero" + i, hero.Name);
            i++;
        }

        WickedSaveManager.Instance.SaveAll();
    }

    /// <summary>
    /// Rebuilds heroes and possibleHeroes from the defaults. An unlockable counts as unlocked if
    /// its achievement has progress, or if the current zone is its target and it is not a third
    /// hero. Any break below stops checking all the unlockables that follow it.
    /// </summary>
    public void CheckUnlockedHeroes() {
        heroes.Clear();
        foreach (var hero in defaultHeroes) heroes.Add(hero);

        possibleHeroes.Clear();
        foreach (var hero in defaultHeroes) possibleHeroes.Add(hero);

        foreach (var unlockable in unlockableHeroes) {
            if (onlyStandard) break;
            if (!AchievementManager.Instance) break;
            if (unlockable.AchievementIndex >= AchievementManager.Instance.AchievementsDataList.Count) break;
            if (AchievementManager.Instance.AchievementsDataList[unlockable.AchievementIndex].Progress > 0 ||
                MapGlobalInfo.zone == unlockable.ZoneTarget && !unlockable.IsThirdHero) {
                if (!heroes.Contains(unlockable.Hero)) heroes.Add(unlockable.Hero);
                if (!possibleHeroes.Contains(unlockable.Hero)) possibleHeroes.Add(unlockable.Hero);
                if (lockedHeroes.Contains(unlockable.Hero)) lockedHeroes.Remove(unlockable.Hero);
                UnlockedHeroes.Add(unlockable.Hero);
            }
            else {
                if (heroes.Contains(unlockable.Hero)) heroes.Remove(unlockable.Hero);
                if (possibleHeroes.Contains(unlockable.Hero)) possibleHeroes.Remove(unlockable.Hero);
                if (removedHeroesPool.Contains(unlockable.Hero)) removedHeroesPool.Remove(unlockable.Hero);
            }
        }

        // Heroes that were removed are taken out of both lists after the unlock pass.
        LoadRemovedHeroes();
        foreach (var hero in removedHeroesPool) {
            if (heroes.Contains(hero)) heroes.Remove(hero);
            if (possibleHeroes.Contains(hero)) possibleHeroes.Remove(hero);
        }

        var count = possibleHeroes.Count;
        // Moves removed heroes back until the pool reaches the minimum. With 10 possible heroes, a
        // minimum of 12 and 3 removed, two heroes return and one stays removed.
        for (var j = 0; count + j < minimumHeroesInThePool && removedHeroesPool.Count > 0; j++) {
            heroes.Add(removedHeroesPool[0]);
            possibleHeroes.Add(removedHeroesPool[0]);
            removedHeroesPool.RemoveAt(0);
        }

        foreach (var unlockable in unlockableHeroes) {
            if (onlyStandard) break;
            if (!AchievementManager.Instance) break;
            if (unlockable.AchievementIndex >= AchievementManager.Instance.AchievementsDataList.Count) break;
            if (!removedHeroesPool.Contains(unlockable.Hero)) break;
            if (AchievementManager.Instance.AchievementsDataList[unlockable.AchievementIndex].Progress <= 0 &&
                MapGlobalInfo.zone == unlockable.ZoneTarget && !unlockable.IsThirdHero) {
                if (!heroes.Contains(unlockable.Hero)) heroes.Add(unlockable.Hero);
                if (!possibleHeroes.Contains(unlockable.Hero)) possibleHeroes.Add(unlockable.Hero);
                removedHeroesPool.Remove(unlockable.Hero);
            }
        }
    }

    /// <summary>
    /// The match ignores spaces and case, so "Fire Mage" finds "firemage". Only the current heroes
    /// list is searched, and null is returned when nothing matches.
    /// </summary>
    public HeroDataRework GetHeroByName(string _name) {
        foreach (var hero in heroes)
            if (hero.Name.Replace(" ", "").ToLower() == _name.Replace(" ", "").ToLower())
                return hero;

        return null;
    }

    /// <summary>
    /// Searches allHeroPool rather than heroes, and returns null when no ID matches.
    /// </summary>
    public HeroDataRework GetHeroByID(string id) {
        return allHeroPool.Where(x => x.ID == id).FirstOrDefault();
    }

    public List<string> RunHeroPool = new();
    private List<string> savedRunHeroPool = new();

    /// <summary>
    /// Ordering by Random.value shuffles the unlocked zoneless heroes, and up to six that are not
    /// banned are taken. Unlockables that target the current zone are then added: a non-third hero
    /// always, a third hero only if it is unlocked.
    /// </summary>
    public void GenerateRunHeroPool() {
        List<string> heroIds = new();

        List<string> bannedList = new() { "artificer", "cupid" };

        var defaultHeroes = UnlockedHeroes.Where(x => x.Zone == ZoneId.Noone).Where(x => !bannedList.Contains(x.ID))
            .OrderBy(x => Random.value).Take(6).Select(x => x.ID);
        heroIds.AddRange(defaultHeroes);

        if (ZonesManager.Instance?.CurrentZone) {
            var selectedZone = ZonesManager.Instance.CurrentZone.zoneId;
            var unlockedHeroIDs = new List<string>();
            foreach (var item in unlockableHeroes)
                if (item.ZoneTarget == selectedZone) {
                    if (!item.IsThirdHero) unlockedHeroIDs.Add(item.Hero.ID);
                    else if (UnlockedHeroes.Contains(item.Hero)) unlockedHeroIDs.Add(item.Hero.ID);
                }


            foreach (var id in unlockedHeroIDs) heroIds.Add(id);
        }

        RunHeroPool = heroIds;
    }


    /// <summary>
    /// A saved pool is reused as the same list instance. A new pool is generated only when nothing
    /// was saved.
    /// </summary>
    public void LoadRunHeroes() {
        if (savedRunHeroPool.IsEmpty()) {
            GenerateRunHeroPool();
        }
        else {
            RunHeroPool = savedRunHeroPool;
        }
    }

    public string GetKey() {
        return "HeroDataManager";
    }

    /// <summary>
    /// Registers for saving, then reads this manager's entry. If no entry exists, an empty object
    /// is used and savedRunHeroPool keeps its current value.
    /// </summary>
    public void LoadAndRegister() {
        WickedSaveManager.Instance.RegisterSaveable(this);

        var data = new Newtonsoft.Json.Linq.JObject();
        if (WickedSaveManager.Instance.Data.TryGetValue(GetKey(), out var temp)) data = (Newtonsoft.Json.Linq.JObject)temp;

        if (data.TryGetValue("savedRunHeroPool", out var temp3))
            savedRunHeroPool = temp3.ToObject<List<string>>();
    }

    public Newtonsoft.Json.Linq.JObject GetSavableData() {
        var data = new Newtonsoft.Json.Linq.JObject();

        // Both fields then refer to the same list, so later changes to RunHeroPool also show in
        // the saved copy.
        savedRunHeroPool = RunHeroPool;
        var jArray = new Newtonsoft.Json.Linq.JArray(savedRunHeroPool);
        data.Add("savedRunHeroPool", jArray);

        return data;
    }
}
