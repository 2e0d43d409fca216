// The hero pool and the item pool (in the first shop), hero unlocks, the item compendium and the achievements,
// played from the menu, then the rules they rest on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRAVETOR.Levels;
using Newtonsoft.Json.Linq;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each case starts from fresh data (or keeps it through Reboot) and ends by requiring that the
    /// engine logged no exception.
    /// </summary>
    public class MetaTests
    {
        private const int DragonScale = 84;                                  // locked in the content, rewarded by RetromationItem
        /// <summary>
        /// The same number is both the position in AchievementsDataList and the suffix of the Steam
        /// ACHIEVEMENT_ and STAT_ keys.
        /// </summary>
        private const int WinNode01 = 0, FeedTheMaw = 10, Boss1 = 47;        // achievement indexes

        /// <summary>
        /// 120 frames give start-up time to load the managers and the menu; the data folder is
        /// returned for reading save and Steam files.
        /// </summary>
        private static string Boot()
        {
            string data = Game.Fresh();
            Program.Boot();
            Frames.Run(120);
            return data;
        }

        /// <summary>
        /// Keeps the data folder and the prefs; only the in-memory state is lost.
        /// </summary>
        private static void Reboot()
        {
            Game.Restart();
            Program.Boot();
            Frames.Run(120);
        }

        // A player whose Steam account holds these achievements (restored at start, SteamRestore being on by default).
        private static string BootWithSteamAchievements(params int[] indexes)
        {
            // The stats file has to exist before Program.Boot, because the restore runs at
            // start-up.
            string data = Game.Fresh();
            Directory.CreateDirectory(Path.Combine(data, "Steam"));
            File.WriteAllText(Path.Combine(data, "Steam", "userstats.json"),
                new JObject { ["Achievements"] = new JObject(indexes.Select(i => new JProperty("ACHIEVEMENT_" + i, true))) }.ToString());
            Program.Boot();
            Frames.Run(120);
            return data;
        }

        // From the menu: a new run in the Forest, up to its first shop.
        private static void NewRun()
        {
            Run("click Canvas/MainMenu/NewRun");
            Run("click Canvas/World/Zones/Forest");
            Run("click Canvas/World/Play");
        }

        private static void Run(string command)
        {
            // The result of Execute is ignored here, so a path that is not found does not fail the
            // case at this step.
            Commands.Execute(command);
            Frames.Run(30);
        }

        private static string Shown(string path) => Commands.Show(Commands.Find(path));

        /// <summary>
        /// Counts non-overlapping matches, for example "Icon [a] Icon [a]" with "Icon [a]" gives
        /// (17 - 1) / 8 = 2; an empty part divides by zero.
        /// </summary>
        private static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

        private static AchievementDatas Achievement(int index) => AchievementManager.Instance.AchievementsDataList[index];

        private static JObject SteamStats(string data) => JObject.Parse(File.ReadAllText(Path.Combine(data, "Steam", "userstats.json")));

        private static HeroPool HeroPool() => Commands.Find("Canvas/HeroPool").GetComponent<HeroPool>();

        private static ItemPool ItemPool() => Commands.Find("Canvas/ItemPool").GetComponent<ItemPool>();

        /// <summary>
        /// Cells share one clone name, so the path uses the sibling index; First throws when no
        /// cell has the id.
        /// </summary>
        private static string HeroCell(string id)
            => "Canvas/HeroPool/Panel/Scroll/Viewport/Content/HeroCell(Clone)[" + HeroPool().cells.First(c => c.data.ID == id).transform.GetSiblingIndex() + "]";

        private static string ItemCell(string name)
            => "Canvas/ItemPool/Panel/Scroll/Viewport/Content/ItemCell(Clone)[" + ItemPool().cells.First(c => c.data.Name == name).transform.GetSiblingIndex() + "]";

        // The heroes the first shop offers.
        private static List<string> Offered() => Commands.Find("Canvas/Shop/Heroes").GetComponentsInChildren<ShopHero>().Select(h => h.HeroDataL.ID).ToList();

        // The sprites of the bag's items (an item's sprite is named by its index).
        private static List<string> Bag() => BagData.Instance.BagItems.Where(i => i).Select(i => i.Sprite.name).ToList();

        // In the first shop the hero pool bans heroes: the shop offers only the others, the ban that would leave fewer
        // than the minimum (4 here) is refused, and the next run's first shop still leaves the banned heroes out.
        [Fact]
        public void BannedHeroesLeaveTheFirstShopAndTheNextRunButTheMinimumStays()
        {
            Boot();
            NewRun();
            Assert.Equal("Shop Rework First", SceneManager.GetActiveScene().name);
            Run("click Canvas/HeroPoolButton");
            // Split('"')[1] takes the first quoted text of the shown title, for example "Shop
            // Heroes (8/4)": 8 heroes in the pool, a minimum of 4.
            Assert.Equal("Shop Heroes (8/4)", Shown("Canvas/HeroPool/Panel/Title").Split('"')[1]);

            Run("click " + HeroCell("knight"));
            Run("click " + HeroCell("rogue"));
            Run("click " + HeroCell("cleric"));
            Run("click " + HeroCell("berserker"));
            Run("click " + HeroCell("archer"));

            // Four bans bring the pool to 4; the fifth, on archer, is refused, so archer stays
            // selected.
            Assert.Equal("Shop Heroes (4/4)", Shown("Canvas/HeroPool/Panel/Title").Split('"')[1]);
            Assert.DoesNotContain("Pointer [selected]", Shown(HeroCell("knight")));
            Assert.Contains("Pointer [selected]", Shown(HeroCell("archer")));
            Run("click Canvas/HeroPool/Panel/Continue");
            Assert.Equal(3, Offered().Count);
            Assert.DoesNotContain("knight", Offered());
            Assert.DoesNotContain("rogue", Offered());

            Reboot();
            NewRun();
            // After the restart only the four heroes left unbanned remain possible.
            Assert.Equal(new[] { "archer", "druid", "mage", "ranger" }, HeroDataManager.Instance.possibleHeroes.Select(h => h.ID).OrderBy(i => i));
            Assert.Equal(3, Offered().Count);
            Assert.DoesNotContain("knight", Offered());
            Assert.DoesNotContain("rogue", Offered());
            Assert.Empty(Engine.Exceptions);
        }

        // At least the minimum stays: saved bans that leave fewer are lifted at start until the minimum is back, and the
        // random pool keeps exactly the minimum.
        [Fact]
        public void AtLeastTheMinimumOfHeroesStaysInThePool()
        {
            Game.Fresh();
            // The bans are written under removedHero0 to removedHero3 before the boot, so start-up
            // must correct them.
            foreach ((string name, int i) in new[] { "Knight", "Rogue", "Cleric", "Berserker" }.Select((n, i) => (n, i)))
                PlayerPrefs.SetString("removedHero" + i, name);
            Program.Boot();
            Frames.Run(120);
            Assert.Equal(4, HeroDataManager.Instance.possibleHeroes.Count);
            // The first saved bans are the ones lifted: Knight and Rogue come back, Cleric and
            // Berserker stay banned.
            Assert.Equal(new[] { "Cleric", "Berserker" }, HeroDataManager.Instance.removedHeroesPool.Select(h => h.Name));

            NewRun();
            Run("click Canvas/HeroPoolButton");
            HeroPool pool = HeroPool();
            Run("click Canvas/HeroPool/Panel/Randomize");
            // Randomize selects exactly the minimum, and that selection becomes the run's heroes.
            Assert.Equal(4, pool.cells.Count(c => c.selected));
            Assert.Equal(pool.cells.Where(c => c.selected).Select(c => c.data.ID).OrderBy(i => i), HeroDataManager.Instance.heroes.Select(h => h.ID).OrderBy(i => i));
            Assert.All(Offered(), id => Assert.Contains(id, HeroDataManager.Instance.heroes.Select(h => h.ID)));
            Assert.Empty(Engine.Exceptions);
        }

        // With the Forest beaten a run starts with an epic and a rare item; in the first shop the item pool makes
        // favourites (a rare and an epic) and bans (a common); closing it rolls the starting items anew, which are then
        // the favourites, and so are the next run's.
        [Fact]
        public void FavouriteItemsAreTheStartingItemsOfTheNextRuns()
        {
            // The Boss1 achievement restored from Steam counts the Forest as beaten, which gives
            // the run its two starting items.
            BootWithSteamAchievements(Boss1);
            NewRun();
            Assert.Equal(2, Bag().Count);
            Run("click Canvas/ItemPoolButton");
            Assert.Equal("Item Pool", Shown("Canvas/ItemPool/Panel/Title").Split('"')[1]);

            Run("click " + ItemCell("FrostCharm"));
            Run("click " + ItemCell("WarHorn"));
            Run("click " + ItemCell("Slingshot"));

            Assert.Contains("Status [favorite]", Shown(ItemCell("FrostCharm")));
            Assert.Contains("Status [favorite]", Shown(ItemCell("WarHorn")));
            Assert.Contains("Status [banned]", Shown(ItemCell("Slingshot")));
            Run("click Canvas/ItemPool/Panel/Continue");
            // Closing the pool rolls the bag anew, and it then holds exactly the two favourites.
            Assert.Equal(new[] { "54", "30" }, Bag());
            Assert.Contains("Art [54]", Shown("Canvas/Bag"));

            Reboot();
            NewRun();
            Assert.Equal(new[] { "54", "30" }, Bag());
            // Only the ban carries over as a removed item; the favourites show up in the bag
            // instead.
            Assert.Equal(new[] { "Slingshot" }, ItemManager.Instance.removedItems.Select(i => i.Name));
            Assert.Empty(Engine.Exceptions);
        }

        // Rolls of a tier give a favourite of that tier when there is one, and never a banned item; the pool's ban button
        // bans every item but the basic ones (each listed once, the pool opened twice), and a second press frees them all.
        [Fact]
        public void RollsPreferFavouritesAndSkipBannedItems()
        {
            Boot();
            ItemManager items = ItemManager.Instance;
            // All rares but one are banned and one epic is a favourite, so every roll has a single
            // correct answer; 20 rounds cover the randomness.
            ItemData keptRare = items.itemListRare[0];
            items.removedItems.AddRange(items.itemListRare.Skip(1));
            items.favoritedItems.Add(items.itemListEpic[3]);

            for (int i = 0; i < 20; i++)
            {
                Assert.Same(keptRare, items.GetRandomOfTierUsingFavorites("rare"));
                Assert.Same(items.itemListEpic[3], items.GetRandomOfTierUsingFavorites("epic"));
                // An empty exclusion list leaves the ban list as the only filter.
                Assert.DoesNotContain(items.GetRandomOfTier("rare", new List<ItemData>()), items.removedItems);
            }

            NewRun();
            Run("click Canvas/ItemPoolButton");
            // The pool is opened and closed once before, so a second opening that added its cells
            // again would break the count below.
            Run("click Canvas/ItemPool/Panel/Continue");
            Run("click Canvas/ItemPoolButton");
            Run("click Canvas/ItemPool/Panel/BanAll");
            Assert.All(ItemPool().cells, c => Assert.Equal(c.data.IsBasic ? itemPoolState.neutral : itemPoolState.banned, c.state));
            // One removed item per non-basic cell shows that each item is banned once.
            Assert.Equal(ItemPool().cells.Count(c => !c.data.IsBasic), items.removedItems.Count);
            Run("click Canvas/ItemPool/Panel/BanAll");
            Assert.All(ItemPool().cells, c => Assert.Equal(itemPoolState.neutral, c.state));
            Assert.Empty(items.removedItems);
            Assert.Empty(Engine.Exceptions);
        }

        // The menu shows three heroes of the pool; a zone shows its heroes on pedestals; a run there unlocks two of
        // them in the first shop's hero pool (the third stays locked), the other zones' heroes are locked; each hero is
        // listed once, however often the pool is opened.
        [Fact]
        public void PlayingAZoneUnlocksItsHeroesInThePool()
        {
            Boot();
            List<string> onShow = Commands.Find("Canvas/MenuHeroes").GetComponentsInChildren<UnityEngine.UI.Image>().Select(i => i.sprite.name).ToList();
            // Three distinct sprites, so the menu never shows the same hero twice.
            Assert.Equal(3, onShow.Distinct().Count());
            Assert.All(onShow, s => Assert.Contains(s, HeroDataManager.Instance.possibleHeroes.Select(h => h.Sprite.name)));
            Run("click Canvas/MainMenu/NewRun");
            // The extra frames let the World scene finish loading before the zone click.
            Frames.Run(30);
            Run("click Canvas/World/Zones/Forest");
            Assert.Equal(new[] { "druid", "ranger", "treant" }, Commands.Find("Canvas/World/ZoneTooltip/Heroes").GetComponentsInChildren<HeroPedestal>()
                .Select(p => p.GetComponentInChildren<UnityEngine.UI.Image>().sprite.name).OrderBy(n => n));

            Run("click Canvas/World/Play");
            // Two openings before the one that is checked, so duplicated cells would show in the
            // counts.
            for (int i = 0; i < 2; i++)
            {
                Run("click Canvas/HeroPoolButton");
                Run("click Canvas/HeroPool/Panel/Continue");
            }
            Run("click Canvas/HeroPoolButton");
            string pool = Shown("Canvas/HeroPool/Panel/Scroll/Viewport/Content");
            Assert.Equal(1, Count(pool, "Icon [druid]"));
            Assert.Contains("Icon [ranger]", pool);
            Assert.DoesNotContain("Icon [treant]", pool);
            // Six heroes of other zones, or the zone's third hero, show as locked.
            Assert.Equal(6, Count(pool, "Icon [heroLocked]"));
            Assert.Equal("Shop Heroes (8/4)", Shown("Canvas/HeroPool/Panel/Title").Split('"')[1]);
            Assert.Empty(Engine.Exceptions);
        }

        // Once a hero is bought in the first shop no pool opens (the item pool's Continue would roll the party anew).
        [Fact]
        public void NoPoolOpensOnceAHeroIsBought()
        {
            Boot();
            NewRun();
            // Dragging a shop hero onto the party is the purchase.
            Run("drag Canvas/Shop/Heroes/ShopHero(Clone)[0] Canvas/Party/PartyHero");
            Run("click Canvas/HeroPoolButton");
            Run("click Canvas/ItemPoolButton");
            // Neither pool shows a panel after the purchase.
            Assert.DoesNotContain("Panel", Shown("Canvas/HeroPool") + Shown("Canvas/ItemPool"));
            Assert.Empty(Engine.Exceptions);
        }

        // A zone's heroes unlock while it is the current zone, but its third hero only once the zone's boss achievement
        // has progress; the run's hero pool is the default heroes plus all the zone's.
        [Fact]
        public void TheThirdHeroOfAZoneUnlocksOnlyWithItsAchievement()
        {
            Boot();
            HeroDataManager heroes = HeroDataManager.Instance;
            // Setting the zone directly unlocks its heroes without playing a run.
            ZonesManager.Instance.SetCurrentZone(Content.Zone(ZoneId.Forest));
            heroes.CheckUnlockedHeroes();
            Assert.Equal(new[] { "druid", "ranger" }, heroes.possibleHeroes.Where(h => h.Zone != ZoneId.Noone).Select(h => h.ID).OrderBy(i => i));
            Assert.Contains(heroes.lockedHeroes, h => h.ID == "treant");
            heroes.GenerateRunHeroPool();
            Assert.DoesNotContain("treant", heroes.RunHeroPool);

            AchievementManager.Instance.ApplyProgress("Boss1", 1);
            heroes.CheckUnlockedHeroes();
            Assert.Contains(heroes.possibleHeroes, h => h.ID == "treant");
            // Once the Boss1 progress exists, no Forest hero stays locked.
            Assert.DoesNotContain(heroes.lockedHeroes, h => h.Zone == ZoneId.Forest);

            heroes.GenerateRunHeroPool();
            // The King is left out of the run pool even though he has no zone.
            Assert.Equal(Content.Heroes.Where(h => h != Content.King && (h.Zone == ZoneId.Noone || h.Zone == ZoneId.Forest)).Select(h => h.ID).OrderBy(i => i),
                heroes.RunHeroPool.OrderBy(i => i));
            Assert.Empty(Engine.Exceptions);
        }

        // The menu's Compendium button pauses the game on a grid of every item, the locked ones shown as locked;
        // completing the challenge that rewards an item shows it in the open grid; Continue closes it.
        [Fact]
        public void TheCompendiumListsTheItemsWithTheLockedOnesMarked()
        {
            Boot();
            Run("click Canvas/Compendium");

            const string grid = "CoreManagers/CompendiumController/Compendium/Scroll/Viewport/Content";
            string shown = Shown(grid);
            Assert.Equal(0f, Time.timeScale);
            // One cell for each item that is not removed, not a decoration and not hidden in the
            // compendium.
            Assert.Equal(ItemManager.Instance.itemList.Count(i => !i.Removed && !i.IsDecoration && !i.HideInCompendium),
                Commands.Find(grid).GetComponentsInChildren<CompendiumCell>().Length);
            // Two items start locked; the dragon scale is one of them, and its own icon stays
            // hidden.
            Assert.Equal(2, Count(shown, "Icon [itemLocked]"));
            Assert.DoesNotContain($"Icon [{DragonScale}]", shown);
            Assert.Contains("Icon [0]", shown);

            AchievementManager.Instance.ApplyProgress("RetromationItem", 1);
            // One frame lets the open grid refresh after the progress.
            Frames.Run(1);

            shown = Shown(grid);
            Assert.Equal(1, Count(shown, "Icon [itemLocked]"));
            Assert.Contains($"Icon [{DragonScale}]", shown);

            Run("click CoreManagers/CompendiumController/Compendium/Continue");
            // Only the controller's root is left once Continue closes the grid.
            Assert.Equal("CompendiumController (0.0, 0.0)", Shown("CoreManagers/CompendiumController").Trim());
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Engine.Exceptions);
        }

        // Winning the run's first fight completes "First Steps": its popup shows (a click dismisses it), Steam has
        // it, and after a restart the save still has it and the menu's Challenges list counts it.
        [Fact]
        public void WinningTheFirstFightPopsUpItsAchievementWhichIsSavedAndReachesSteam()
        {
            string data = Boot();
            Run("click Canvas/Challenges");
            // The list counts completed challenges out of 97 in all.
            Assert.Equal("Challenges [0/97]", Shown("CoreManagers/AchievementManager/AchievementList/Title").Split('"')[1]);
            Run("click CoreManagers/AchievementManager/AchievementList/Continue");

            Run("click Canvas/MainMenu/NewRun");
            Frames.Run(30);
            Run("click Canvas/World/Zones/Forest");
            Run("click Canvas/World/Play");
            Run("click Canvas/Shop/PickRandom");
            Run("click Canvas/Go");
            MapNode first = Commands.Find("Canvas/Map/Nodes").GetComponentsInChildren<MapNode>().First(n => n.CanEnter && n.Type == NodeTypes.Combat);
            Run("click Canvas/Map/Nodes/MapNode(Clone)[" + first.transform.GetSiblingIndex() + "]");
            // At most 60 rounds of half a second; the loop stops once the end-of-combat HUD
            // exists.
            for (int i = 0; i < 60 && !Object.FindObjectOfType<EndCombatHudController>(); i++)
            {
                // Team 2 entities with Health are the foes; each is killed through its "Just Die!"
                // menu entry.
                foreach (EntityController foe in Object.FindObjectsOfType<EntityController>().Where(e => e.Team == 2 && e.GetComponent<Health>()))
                    Commands.Execute($"menu \"{foe.name}\" \"Just Die!\"");
                Commands.Execute("wait 0.5");
            }

            Assert.Contains("Victory", Shown("EndCombatScreen(Clone)"));
            string popup = Shown("CoreManagers/AchievementManager/NotificationSpawn/AchievementNotification(Clone)");
            Assert.Contains("Title \"First Steps\"", popup);
            // The Steam file already holds the achievement while the popup is still showing.
            Assert.True(SteamStats(data)["Achievements"]["ACHIEVEMENT_" + WinNode01].Value<bool>());
            Run("click CoreManagers/AchievementManager/NotificationSpawn/AchievementNotification(Clone)/Panel");
            Run("wait 0.5");
            // Once dismissed, the spawn point holds no notification.
            Assert.Equal("NotificationSpawn", Shown("CoreManagers/AchievementManager/NotificationSpawn").Trim());

            Reboot();
            Assert.True(Achievement(WinNode01).Completed);
            Run("click Canvas/Challenges");
            Assert.Equal("Challenges [1/97]", Shown("CoreManagers/AchievementManager/AchievementList/Title").Split('"')[1]);
            Assert.Empty(Engine.Exceptions);
        }

        // Achievements make no progress in CreativeMode nor in an endless loop; otherwise each step is saved and its
        // count sent to Steam as a stat.
        [Fact]
        public void AchievementsAreBlockedInCreativeModeAndEndlessLoopsAndOtherwiseSavedAndSentToSteam()
        {
            string data = Boot();
            // CreativeMode is read from PlayerPrefs when the trigger fires, so it is switched back
            // off right after.
            PlayerPrefs.SetInt("CreativeMode", 1);
            AchievementManager.Instance.TriggerSellHeroToMaw();
            PlayerPrefs.SetInt("CreativeMode", 0);
            // Any loop above 0 blocks progress as well.
            MapGlobalInfo.currentLoop = 1;
            AchievementManager.Instance.TriggerSellHeroToMaw();
            Assert.Equal(0, Achievement(FeedTheMaw).Progress);

            MapGlobalInfo.currentLoop = 0;
            AchievementManager.Instance.TriggerSellHeroToMaw();
            AchievementManager.Instance.TriggerSellHeroToMaw();
            Assert.Equal(2, Achievement(FeedTheMaw).Progress);
            // The Steam stat carries the same count as the progress.
            Assert.Equal(2, SteamStats(data)["Stats"]["STAT_" + FeedTheMaw].Value<int>());
            // Saved explicitly before the restart, which then proves the progress came from the
            // save.
            WickedSaveManager.Instance.SaveAll();

            Reboot();
            Assert.Equal(2, Achievement(FeedTheMaw).Progress);
            // Two steps are not enough to complete Feed the Maw.
            Assert.False(Achievement(FeedTheMaw).Completed);
            Assert.Empty(Engine.Exceptions);
        }

        // With SteamRestore on (the default), achievements Steam holds are completed at start, with their rewards
        // (Boss1 beats the Forest, which unlocks the Frost); with it off they are not.
        [Fact]
        public void AchievementsAreRestoredFromSteamUnlessTheOptionIsOff()
        {
            string data = Game.Fresh();
            // The option is written and the game restarted before the Steam file appears, so the
            // first boot starts with it off.
            PlayerPrefs.SetInt("SteamRestore", 0);
            Game.Restart();
            Directory.CreateDirectory(Path.Combine(data, "Steam"));
            File.WriteAllText(Path.Combine(data, "Steam", "userstats.json"),
                new JObject { ["Achievements"] = new JObject { ["ACHIEVEMENT_" + Boss1] = true } }.ToString());
            Program.Boot();
            Frames.Run(120);
            Assert.False(Achievement(Boss1).Completed);
            // ZonesData holds the Forest at index 0 and the Frost at index 1.
            Assert.Equal(ZoneStates.Locked, ZonesManager.Instance.ZonesData[1].Status);

            // The Steam file stays in place through Reboot, so this boot restores from it.
            PlayerPrefs.SetInt("SteamRestore", 1);
            Reboot();
            Assert.True(Achievement(Boss1).Completed);
            Assert.Equal(ZoneStates.Beaten, ZonesManager.Instance.ZonesData[0].Status);
            Assert.Equal(ZoneStates.Unlocked, ZonesManager.Instance.ZonesData[1].Status);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
