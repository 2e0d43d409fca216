// The seasonal events (EventSetter once per version, the Christmas tree and its gifts, ActivateOnEvent, EventOverlay)
// and the fun modes (JustKing: KingSpriteChanger, JKJKBuff, KingDamageReduction), and the debug helpers (Cheat, the
// [ContextMenu] items, DebugSpash) called as a caller would, through the start.
using System;
using System.IO;
using System.Linq;
using BRAVETOR.Levels;
using Newtonsoft.Json.Linq;
using Player;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

using static Tests.Game;

namespace Tests
{
    public class EventTests
    {
        private static string Scene => SceneManager.GetActiveScene().name;

        /// <summary>
        /// Show's text may hold carriage returns, so they are dropped to keep the Contains checks
        /// independent of line endings.
        /// </summary>
        private static string Shown(string path) => Commands.Show(Commands.Find(path)).Replace("\r", "");

        /// <summary>
        /// An object counts as absent whether Find returns null or throws for the path.
        /// </summary>
        private static bool Active(string path)
        {
            try
            {
                return Commands.Find(path) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void Boot()
        {
            Program.Boot();
            Frames.Run(120);
            Assert.Equal("Menu", Scene);
        }

        // From the menu: a new run in the Forest, a knight bought in its first shop.
        private static void ToTheFirstShop()
        {
            Run("click Canvas/MainMenu/NewRun", "wait 0.5", "click Canvas/World/Zones/Forest", "click Canvas/World/Play", "wait 1");
            Assert.Equal("Shop Rework First", Scene);
            // Instantiate hands the shop a copy, parented under the shop's data, so the manager's
            // own knight entry is not the one bought.
            HeroDataRework knight = UnityEngine.Object.Instantiate(HeroDataManager.Instance.GetHeroByID("knight"), ShopData.Instance.transform);
            // The first hero for sale is overwritten so that every run buys a knight whatever the
            // shop rolled.
            Commands.Find("Canvas/Shop/Heroes/ShopHero(Clone)[0]").GetComponent<ShopHero>().SetHero(knight);
            Run("drag Canvas/Shop/Heroes/ShopHero(Clone)[0] Canvas/Party/PartyHero[0]");
        }

        // The shop after a fight at that layer (the map and the fight stand in: the run reaches the layer).
        private static void ShopAt(int layer)
        {
            // Only actualLayer is loaded; this stands in for the map and the fights that would
            // bring the run to that layer.
            MapGlobalInfo.LoadSavableData(new JObject { ["actualLayer"] = layer });
            LevelLoader.Instance.GoToScene("Shop Rework");
            // 90 frames let the scene load before the scene name is checked.
            Frames.Run(90);
            Assert.Equal("Shop Rework", Scene);
        }

        private static string[] Gifts()
            => Commands.Find("Canvas/Xmas/Tree/Gifts").GetComponentsInChildren<PartyItem>().Select(g => g.ItemDataL?.Name).ToArray();

        /// <summary>
        /// First throws for a name missing from the item list, so only real item names may be
        /// passed.
        /// </summary>
        private static string Rarity(string name) => ItemManager.Instance.itemList.First(i => i.Name == name).Rarity;

        // The Christmas event, switched on in the menu's options of the run: from the first shop after a fight the tree
        // stands in the shop; the decorations dropped on it count (a common one 1 point); on the node before the boss its
        // Sleep button shows while Go waits, and sleeping turns the points into three gifts under the tree, Go then enabled.
        [Fact]
        public void TheChristmasEventSwitchedOnPutsUpATreeThatTurnsDecorationsIntoGifts()
        {
            Game.Fresh();
            Boot();
            // Ticking the option in the menu is what writes the XmasEvent pref checked next.
            Run("click Canvas/MainMenu/Difficulty", "click Canvas/Difficulty/Panel/XmasEvent", "click Canvas/Difficulty/Panel/Close");
            Assert.Equal(1, PlayerPrefs.GetInt("XmasEvent"));
            ToTheFirstShop();
            // The first shop comes before any fight, so it has no tree.
            Assert.False(Active("Canvas/Xmas"));
            ShopAt(1);
            Assert.Contains("Tree [xmasTree0]", Shown("Canvas/Xmas"));
            Assert.Contains("Art [kingXmas]", Shown("Canvas/Party/PartyHero[4]"));
            // Sleep is offered only on the node before the boss, and layer 1 is not that node.
            Assert.False(Active("Canvas/Xmas/Sleep"));
            // Away from that node Go stays usable: it opens the map, and Back returns to the shop.
            Run("click Canvas/Go", "click Canvas/Map/Back");

            Run("menu CoreManagers/PartyData \"Give Debug Item\"", "menu CoreManagers/PartyData \"Give Debug Item\"");
            Assert.Contains("Art [94]", Shown("Canvas/Bag/Slot[1]"));
            // Each decoration dropped on the tree adds its points: two common ones make 2.
            Run("drag Canvas/Bag/Slot[0] Canvas/Xmas/Tree", "drag Canvas/Bag/Slot[1] Canvas/Xmas/Tree");
            Assert.Equal(2, xmasPermanence.actualPoints);
            // A dropped decoration leaves its bag slot.
            Assert.Null(BagData.Instance.BagItems[0]);

            // maxLayer - 1 is the node before the boss, where the tree offers Sleep.
            ShopAt(MapGlobalInfo.maxLayer - 1);
            Assert.True(Active("Canvas/Xmas/Sleep"));
            // Go is disabled while Sleep is still pending.
            Assert.False(Commands.Find("Canvas/Go").GetComponent<Button>().interactable);
            Run("click Canvas/Xmas/Sleep", "wait 1");
            Assert.Equal(3, Gifts().Length);
            // 2 points is under 5 for every gift, so all three are common.
            Assert.All(Gifts(), gift => Assert.Equal("common", Rarity(gift)));
            Assert.Contains("Tree [xmasTree7]", Shown("Canvas/Xmas"));
            // The tree's gifts are the bag's XmasItems, in the same order.
            Assert.Equal(Gifts(), BagData.Instance.XmasItems.Select(i => i.Name));
            Assert.Equal(0, xmasPermanence.actualPoints);
            // Go is enabled again only after a delay, so the test waits 5 seconds before checking
            // it.
            Run("wait 5");
            Assert.True(Commands.Find("Canvas/Go").GetComponent<Button>().interactable);
            // No exception was raised anywhere in the engine during the run.
            Assert.Empty(Engine.Exceptions);
        }

        // Each gift takes up to 15 of the tree's points, its rarity by fives (15: legendary, 5: rare, less:
        // common); with no points the three gifts are coal. A gift taken to the bag leaves the tree's list.
        [Fact]
        public void TheTreesGiftsAreAsRichAsItsPointsAndCoalWithoutThem()
        {
            Game.Fresh();
            Boot();
            PlayerPrefs.SetInt("XmasEvent", 1);
            ToTheFirstShop();
            ShopAt(1);
            Run("click Canvas/Go", "click Canvas/Map/Back");
            ShopAt(MapGlobalInfo.maxLayer - 1);
            // 20 points: the first gift takes 15 (legendary), the second the remaining 5 (rare),
            // the third 0 (common).
            Run("menu Canvas/Xmas/Tree \"+10 points\"", "menu Canvas/Xmas/Tree \"+10 points\"", "click Canvas/Xmas/Sleep", "wait 1");
            Assert.Equal(new[] { "legendary", "rare", "common" }, Gifts().Select(Rarity));
            string gift = Gifts()[0];
            Run("drag Canvas/Xmas/Tree/Gifts/Gift[0] Canvas/Bag/Slot[0]");
            // Taking a gift nulls its entry in XmasItems rather than shortening the list.
            Assert.Null(BagData.Instance.XmasItems[0]);
            Assert.Equal(gift, BagData.Instance.BagItems[0].Name);

            ShopAt(MapGlobalInfo.maxLayer - 1);
            // The first sleep spent all the points, so this one has none and gives coal.
            Run("click Canvas/Xmas/Sleep", "wait 1");
            Assert.Equal(new[] { "Coal", "Coal", "Coal" }, Gifts());
            Assert.Empty(Engine.Exceptions);
        }

        // EventSetter sets the events once a version: a normal build switches them off on the first start of
        // its version, not on the next starts (an event switched on stays), and again on a new version. The tree's points
        // are kept in the bag's save (BagData.xmasPermanence), the JustKing victory in FunStuff's, across restarts.
        [Fact]
        public void TheEventsAreSetOnceAVersionAndTheirProgressIsSaved()
        {
            string data = Game.Fresh();
            PlayerPrefs.SetInt("XmasEvent", 1);
            Boot();
            // The first boot of a version clears the event that was set beforehand and records the
            // build's version.
            Assert.Equal((0, 0, "1.0.0"), (PlayerPrefs.GetInt("XmasEvent"), PlayerPrefs.GetInt("HalloweenEvent"), PlayerPrefs.GetString("EventSetVersion")));
            // Set again on the same version: the later boot must keep it.
            PlayerPrefs.SetInt("XmasEvent", 1);
            ToTheFirstShop();
            ShopAt(1);
            Run("menu Canvas/Xmas/Tree \"+5 points\"");
            FunStuffProgression.JustKingRunVictory = true;
            Run("key E");

            // Restart keeps the data folder but resets every static, so the values asserted next
            // can only come from the saves.
            Game.Restart();
            Boot();
            Assert.Equal(1, PlayerPrefs.GetInt("XmasEvent"));
            Assert.Equal(5, xmasPermanence.actualPoints);
            Assert.True(FunStuffProgression.JustKingRunVictory);

            // An older recorded version makes the next boot clear the events again.
            PlayerPrefs.SetString("EventSetVersion", "0.9.0");
            Game.Restart();
            Boot();
            Assert.Equal((0, "1.0.0"), (PlayerPrefs.GetInt("XmasEvent"), PlayerPrefs.GetString("EventSetVersion")));
            Assert.Empty(Engine.Exceptions);
        }

        // From the first shop: Go, the map, and one of its first nodes: a fight.
        private static void IntoTheFirstFight()
        {
            Run("click Canvas/Go", "wait 0.5");
            MapNode node = Commands.Find("Canvas/Map/Nodes").GetComponentsInChildren<MapNode>()
                .First(n => n.CanEnter && n.Type == NodeTypes.Combat);
            Run($"click Canvas/Map/Nodes/MapNode(Clone)[{node.transform.GetSiblingIndex()}]", "wait 0.5");
            Assert.Equal("Combat", Scene);
        }

        private static Health King => KingController.Instance.GetComponent<Health>();

        /// <summary>
        /// Returns the health actually lost, after every reduction.
        /// </summary>
        private static float Hit(Health unit, float damage)
        {
            float before = unit.GetCurrent();
            unit.TakeDamage(new DamagePayload(damage));
            return before - unit.GetCurrent();
        }

        // Each hero of the party takes a quarter off the damage the King takes (KingDamageReduction). In the
        // JustKing mode (a run modifier) the first shop's Go needs no hero, and in the fights the King, alone, takes the
        // damage whole and carries the bag's items (JKJKBuff: their stats).
        [Fact]
        public void HeroesShieldTheKingAndInTheJustKingModeHeCarriesTheBag()
        {
            Game.Fresh();
            Boot();
            ToTheFirstShop();
            IntoTheFirstFight();
            Run("wait 0.2");
            // With one hero in the party a quarter is taken off, so this hit is 0.75 times the
            // King's unshielded hit.
            float shielded = Hit(King, 8);
            Assert.Null(KingController.Instance.GetComponentInChildren<JKJKBuff>());

            // A new game, so the JustKing option starts from the defaults.
            Game.Fresh();
            Boot();
            Run("click Canvas/MainMenu/Difficulty", "click Canvas/Difficulty/Panel/JustKingRun", "click Canvas/Difficulty/Panel/Close");
            Run("click Canvas/MainMenu/NewRun", "wait 0.5", "click Canvas/World/Zones/Forest", "click Canvas/World/Play", "wait 1");
            // In the JustKing mode Go is usable with no hero bought.
            Assert.True(Commands.Find("Canvas/Go").GetComponent<Button>().interactable);
            // A whetstone (+2 strength) in the bag, as the shop sells it.
            BagData.Instance.SendItemToBag(UnityEngine.Object.Instantiate(ItemManager.Instance.GetItemByID("6"), BagData.Instance.ItemHolder));
            AttributeController stats = Content.King.HeroPrefab.GetComponent<AttributeController>();
            // Every flat starting "ad" entry of the King's prefab is summed as the base before the
            // bag's item applies.
            float strength = stats.GetStartingKeyValues().Where(v => v.Key == "ad").Sum(v => v.Value.Flat);
            IntoTheFirstFight();
            Run("wait 0.2");
            // No heroes are paired, so nothing shields the King.
            Assert.Empty(PartyController.Instance.PartyPairingList);
            // The unshielded hit is the shielded one divided by 0.75, compared to 3 decimals.
            Assert.Equal(shielded / 0.75f, Hit(King, 8), 3);
            Assert.NotNull(KingController.Instance.GetComponentInChildren<JKJKBuff>());
            // The King's strength is his base plus the whetstone's 2.
            Assert.Equal(strength + 2, KingController.Instance.GetComponent<AttributeController>().GetAttribute("ad").Flat, 3);
            Assert.Empty(Engine.Exceptions);
        }

        // The gold cheat (Cheat.GoldCheat, on the core's debug object) adds 99999 gold, shown at once in the shop.
        [Fact]
        public void TheGoldCheatAddsItsGold()
        {
            Game.Fresh();
            Boot();
            ToTheFirstShop();
            // The shop starts the run with 0 gold, shown with a ¢ suffix.
            Assert.Equal("0¢", Text("Canvas/Gold/Amount"));
            Run("menu CoreManagers/Cheats GoldCheat");
            Assert.Equal("99999¢", Text("Canvas/Gold/Amount"));
            Assert.Empty(Engine.Exceptions);
        }

        // Debug rules: UnlockAll beats every zone and completes every achievement, saved at once (a restart keeps them);
        // LockAll locks all but the first zone and resets the achievements. UnlockAllHelper completes the achievements alone.
        [Fact]
        public void TheUnlockCheatsOpenAndCloseTheZonesAndAchievementsForGood()
        {
            Game.Fresh();
            Boot();
            Run("menu CoreManagers/Cheats UnlockAll");
            // A restart on the same data folder, so the zones and achievements seen next were
            // saved by UnlockAll.
            Game.Restart();
            Boot();
            Assert.All(ZonesManager.Instance.ZonesData, z => Assert.Equal(ZoneStates.Beaten, z.Status));
            Assert.All(AchievementManager.Instance.AchievementsDataList, a => Assert.True(a.Completed));

            Run("menu CoreManagers/Cheats LockAll");
            // Distinct keeps first-seen order: the first zone is Unlocked, all the others are
            // Locked, and none is Beaten.
            Assert.Equal(new[] { ZoneStates.Unlocked, ZoneStates.Locked }, ZonesManager.Instance.ZonesData.Select(z => z.Status).Distinct());
            Assert.DoesNotContain(AchievementManager.Instance.AchievementsDataList, a => a.Completed);
            Run("menu CoreManagers/UnlockAllHelper UnlockAll");
            Assert.All(AchievementManager.Instance.AchievementsDataList, a => Assert.True(a.Completed));
            // UnlockAllHelper leaves the zones alone, so the second zone stays locked.
            Assert.Equal(ZoneStates.Locked, ZonesManager.Instance.ZonesData[1].Status);
            Assert.Empty(Engine.Exceptions);
        }

        // Debug rules: the context menus as the editor calls them: "Just Die!" fells an enemy, "End Wave" ends the wave
        // with its enemies still standing (the next one comes), "Add 5 XP" levels a hero, "Give Debug Item" puts the bag's
        // debug item in the bag.
        [Fact]
        public void TheContextMenusActAsTheEditorCallsThem()
        {
            Game.Fresh();
            Boot();
            ToTheFirstShop();
            Run("menu CoreManagers/PartyData/Heroes/KnightData(Clone) \"Add 5 XP\"", "menu CoreManagers/PartyData \"Give Debug Item\"");
            // The knight is bought at level 1, and 5 XP takes him to level 2.
            Assert.Equal(2, PartyData.Instance.HeroesRework[0].Level);
            Assert.Equal("TinselGarland", BagData.Instance.BagItems[0].Name);
            IntoTheFirstFight();
            // Frames run one at a time so the loop stops as soon as two skeletons stand, giving up
            // after 240.
            for (int f = 0; f < 240 && Skeletons() < 2; f++) Frames.Run(1);
            Assert.Equal(2, Skeletons());
            Run("menu Skeleton(Clone) \"Just Die!\"");
            Assert.Equal(1, Skeletons());
            // One skeleton still stands when the wave is ended, and after 2 seconds the spawner is
            // on wave 2.
            Run("menu Combat/CombatSpawner \"End Wave\"", "wait 2");
            Assert.Equal(2, CombatSpawner.Instance.GetWaveProgress().current);
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>
        /// FindObjectsOfType finds only active objects, so a felled skeleton drops out once it is
        /// destroyed or deactivated.
        /// </summary>
        private static int Skeletons() => UnityEngine.Object.FindObjectsOfType<Health>().Count(h => h.name == "Skeleton(Clone)");

        // DebugSpash (of a debug scene) loads "Shop Test", a scene this build doesn't have: as in such a build the load
        // fails with Unity's error and the scene stays.
        [Fact]
        public void TheDebugSplashsSceneIsNotInTheBuildSoItsLoadFailsWithUnitysError()
        {
            Game.Fresh();
            Boot();
            var error = new StringWriter();
            TextWriter console = Console.Error;
            // Unity's load error is written to Console.Error here, so it is captured to be matched
            // below.
            Console.SetError(error);
            try
            {
                new GameObject("DebugSplash").AddComponent<DebugSpash>();
                // A few frames let the component start and attempt the load.
                Frames.Run(6);
            }
            finally
            {
                // Restored in finally, so a throw does not leave the error stream redirected for
                // later tests.
                Console.SetError(console);
            }
            Assert.Contains("Scene 'Shop Test' couldn't be loaded because it has not been added to the build settings", error.ToString());
            Assert.Equal("Menu", Scene);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
