// The run saved to Saves/Save_1_<timestamp>.king and the Steam cloud, loaded back in a new process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BRAVETOR.Levels;
using Newtonsoft.Json.Linq;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;
using Xunit;

using static Tests.Game;

namespace Tests
{
    public class SaveTests
    {
        // Starts the game on the current data folder and waits for the menu (every manager loaded its part).
        private static void Restart()
        {
            Game.Restart();
            Boot();
        }

        // A save a while after the previous one, so that each gets its own timestamp (to the tenth of a millisecond).
        private static void Save()
        {
            // Without this pause two saves in a row could share a timestamp, and so a file name,
            // and the newer could not be told apart.
            Thread.Sleep(2);
            WickedSaveManager.Instance.SaveAll();
        }

        /// <summary>
        /// The names differ only in their timestamp, so ordering them as strings gives save order
        /// and Last() is the newest file.
        /// </summary>
        private static string[] LocalSaves(string data) => Directory.GetFiles(Path.Combine(data, "Saves"), "Save_1_*.king")
            .Select(Path.GetFileName).OrderBy(f => f).ToArray();

        // The run past the first shop, as entering a node of the map's first layer leaves it.
        private static void ReachFirstLayer()
        {
            MapNode node = new GameObject("Node", typeof(RectTransform)).AddComponent<MapNode>();
            // Layer 1 is where a run stands once it is past the first shop, and Continue needs it.
            node.Layer = 1;
            MapGlobalInfo.ProgressToLayer(node);
        }

        /// <summary>
        /// ChangeGold takes a difference. From 5 gold, SetGold(7) changes it by +2, and a lower
        /// target gives a negative change.
        /// </summary>
        private static void SetGold(int gold) => ShopData.Instance.ChangeGold(gold - ShopData.Instance.Gold);

        private static void Run(string command, int frames = 60)
        {
            Assert.True(Commands.Execute(command));
            Frames.Run(frames);
        }

        private static List<MapNode> MapNodes() => Commands.Find("Canvas/Map/Nodes").GetComponentsInChildren<MapNode>().ToList();

        // Enters a node of the open map that can be entered.
        private static MapNode EnterNode()
        {
            MapNode node = MapNodes().First(n => n.CanEnter);
            Run($"click Canvas/Map/Nodes/MapNode(Clone)[{node.transform.GetSiblingIndex()}]", 30);
            Assert.Equal("Combat", SceneManager.GetActiveScene().name);
            return node;
        }

        private static string Shown(string path) => Commands.Show(Commands.Find(path));

        private static List<string> Party() => PartyData.Instance.HeroesRework.Select(h => h ? h.ID + ":" + h.Level : null).ToList();

        private static List<string> Bag() => BagData.Instance.BagItems.Select(i => i ? i.ID : null).ToList();

        // A run played to the shop after its first fight, with an item bought, is saved and quit from the pause
        // menu; after a restart Continue brings back its party, gold, bag, map and achievements. A lost fight resets the
        // run and saves it: after the next restart there is nothing to continue.
        [Fact]
        public void ARunQuitInTheShopIsContinuedAfterARestartAndALostFightClearsIt()
        {
            string data = Game.Fresh();
            Boot();
            NewRunToTheMap();
            MapNode entered = EnterNode();
            // The fight is on the layer the party came from (the level shown counts from 1); winning it moves the map on.
            Assert.Equal((0, "Level 1/21"), (MapGlobalInfo.actualLayer, Text("HUD/Level")));
            WinFight();
            Assert.Equal("Shop Rework", SceneManager.GetActiveScene().name);
            Assert.Equal(1, MapGlobalInfo.actualLayer);
            // The bought item goes to slot 3, away from slot 0, which is edited below.
            Run("drag Canvas/Shop/Items/ShopItem[0] Canvas/Bag/Slot[3]");
            // Read before leaving the shop, to compare with the shop after Continue.
            string gold = Shown("Canvas/Gold"), hero = Shown("Canvas/Party/PartyHero[0]");
            // Escape opens the pause menu, whose Menu button saves and quits.
            Run("key Escape", 30);
            Run("click CoreManagers/Options/Buttons/Menu");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);

            List<string> party = Party(), bag = Bag(), pool = HeroDataManager.Instance.RunHeroPool.ToList();
            List<(int, int, bool)> map = MapProgress.Instance.mapStructure.Select(d => (d.ID, d.Layer, d.Visited)).ToList();
            Assert.NotNull(bag[3]);
            Assert.NotEmpty(pool);
            Assert.Equal(1, AchievementManager.Instance.AchievementsDataList[0].Progress); // WinNode01: the first fight won
            string save = File.ReadAllText(Path.Combine(data, "Saves", LocalSaves(data).Last()));
            // The exact set of top-level keys, so a part added to the save or dropped from it must
            // be listed here.
            Assert.Equal(new[] { "timestamp", "SaveVersion", "FunStuff", "zones", "HeroDataManager", "achievements", "DreekProgressController",
                "ShopData", "PartyData", "BagData", "InteractionNodeData", "MapProgress" }.OrderBy(k => k),
                JObject.Parse(save).Properties().Select(p => p.Name).OrderBy(k => k));
            // The cloud copy is the same text as the newest local file.
            Assert.Equal(save, File.ReadAllText(Path.Combine(data, "Steam", "remote", "Save_1")));
            // An item no longer in the game leaves its slot empty, and the rest of the bag loads.
            JObject edited = JObject.Parse(save);
            // Slot 0 was not bought into, so the whole-bag comparison after Continue passes only
            // if the unknown ID loads back as an empty slot.
            edited["BagData"]["BagItems"][0] = new JObject { ["ID"] = "9999" };
            // Both copies get the same edit and keep the same timestamp, so whichever of the two
            // the start picks holds the edit.
            File.WriteAllText(Path.Combine(data, "Saves", LocalSaves(data).Last()), edited.ToString());
            File.WriteAllText(Path.Combine(data, "Steam", "remote", "Save_1"), edited.ToString());

            Restart();
            Assert.True(Commands.Find("Canvas/MainMenu/Continue").GetComponent<Button>().interactable);
            Run("click Canvas/MainMenu/Continue", 90);
            Assert.Equal("Shop Rework", SceneManager.GetActiveScene().name);
            Assert.Equal(gold, Shown("Canvas/Gold"));
            Assert.Equal(hero, Shown("Canvas/Party/PartyHero[0]"));
            Assert.Equal(party, Party());
            Assert.Equal(bag, Bag());
            Assert.Equal(pool, HeroDataManager.Instance.RunHeroPool);
            Assert.Contains($"Art [{bag[3]}]", Shown("Canvas/Bag/Slot[3]"));
            Assert.True(AchievementManager.Instance.AchievementsDataList[0].Completed);
            Assert.Equal(1, MapGlobalInfo.actualLayer);
            Run("click Canvas/Go");
            Assert.Equal(map, MapProgress.Instance.mapStructure.Select(d => (d.ID, d.Layer, d.Visited)));
            // Only the node entered before the quit is marked visited.
            Assert.Equal(entered.ID, MapNodes().Single(n => n.Visited).ID);
            EnterNode();
            // The run came back on layer 1, so the next fight shows level 2.
            Assert.Equal("Level 2/21", Text("HUD/Level"));

            // 1000 damage kills the King and loses the fight.
            KingController.Instance.GetComponent<Health>().TakeDamage(new DamagePayload(1000));
            Frames.Run(2);
            Run("click EndCombatScreen(Clone)/Panel/Continue");
            Run("click Canvas/Victory/Menu");
            Restart();
            // The lost run was reset and saved. Continue is off, and the run is a new one: the
            // King alone, 3 gold, an empty bag and layer 0.
            Assert.False(Commands.Find("Canvas/MainMenu/Continue").GetComponent<Button>().interactable);
            Assert.Equal(new List<string> { null, null, null, null, "king:1" }, Party());
            Assert.Equal(3, ShopData.Instance.Gold);
            Assert.All(Bag(), Assert.Null);
            Assert.Equal(0, MapGlobalInfo.actualLayer);
            // Achievement progress outlives the reset of the run.
            Assert.Equal(1, AchievementManager.Instance.AchievementsDataList[0].Progress);
            Assert.Empty(Engine.Exceptions);
        }

        // A save from a fight's pause menu keeps the run before that node (the shop's save): after Continue → Go the
        // node's layer can be entered again, the node is not visited, and its fight is on the same level.
        [Fact]
        public void ARunSavedDuringAFightGoesOnFromBeforeItsNode()
        {
            Game.Fresh();
            Boot();
            NewRunToTheMap();
            EnterNode();
            WinFight();
            Run("click Canvas/Go");
            // Read before entering, to compare with the map once the shop's save is loaded back.
            List<int> next = MapNodes().Where(n => n.CanEnter && !n.Visited).Select(n => n.ID).ToList();
            MapNode entered = EnterNode();
            Assert.Equal(2, entered.Layer);
            Run("key Escape", 30);
            Run("click CoreManagers/Options/Buttons/Menu");
            Run("click Canvas/MainMenu/Continue", 90);
            Run("click Canvas/Go");
            // The enterable nodes are the same as before entering, so the fight's node can be
            // entered again.
            Assert.Equal(next, MapNodes().Where(n => n.CanEnter && !n.Visited).Select(n => n.ID));
            Assert.False(MapNodes().Single(n => n.ID == entered.ID).Visited);
            EnterNode();
            Assert.Equal("Level 2/21", Text("HUD/Level"));
            Assert.Empty(Engine.Exceptions);
        }

        // The Steam restore option, switched in the pause menu's options.
        private static void SwitchSteamRestore()
        {
            Run("key Escape", 30);
            // The button toggles, so calling this twice turns restore back to what it was.
            Run("click CoreManagers/Options/AudioMenu/SteamRestore", 1);
            Run("key Escape", 30);
        }

        private static int CloudGold(string data)
            => (int)JObject.Parse(File.ReadAllText(Path.Combine(data, "Steam", "remote", "Save_1")))["ShopData"]["Gold"];

        // Each save goes to Saves/ and, with Steam restore on, to the Steam cloud file Save_1; at start the one with the
        // newest timestamp is loaded.
        [Fact]
        public void TheNewestSaveWinsBetweenTheLocalFileAndTheSteamCloud()
        {
            string here = Game.Fresh();
            Boot();
            SetGold(5);
            Save();
            Assert.Equal(5, CloudGold(here));

            // Another computer saves later; the Steam cloud brings its save here.
            string there = Game.Fresh();
            Boot();
            SetGold(9);
            Save();
            // Here's cloud copy is overwritten with there's later save (gold 9), while here's
            // local file still holds gold 5.
            File.Copy(Path.Combine(there, "Steam", "remote", "Save_1"), Path.Combine(here, "Steam", "remote", "Save_1"), true);
            // Points the next start back at here's folder.
            Environment.SetEnvironmentVariable("JUSTKING_DATA_PATH", here);
            Restart();
            Assert.Equal(9, ShopData.Instance.Gold);

            // With Steam restore off the cloud is neither read nor written.
            SwitchSteamRestore();
            Restart();
            // With the cloud left out, the local save with gold 5 is the only one read.
            Assert.Equal(5, ShopData.Instance.Gold);
            SetGold(7);
            Save();
            // The cloud file still holds the gold 9 save from the other folder.
            Assert.Equal(9, CloudGold(here));

            SwitchSteamRestore();
            Restart();
            // The local save with gold 7 is newer than the cloud's gold 9 save, so it wins.
            Assert.Equal(7, ShopData.Instance.Gold);

            // A cloud file that is not a JSON save (the debug SaveGarbo's) is passed over.
            new WickedCloudSave().SaveGarbo();
            Restart();
            Assert.Equal(7, ShopData.Instance.Gold);
            Assert.Empty(Engine.Exceptions);
        }

        // Saves/ keeps the three newest files; the newest that reads as JSON is loaded (Steam restore off here: the
        // local files alone).
        [Fact]
        public void OnlyTheThreeNewestLocalSavesAreKeptAndTheNewestReadableOneIsLoaded()
        {
            string data = Game.Fresh();
            // Set before Boot so the very first start already leaves the cloud out.
            PlayerPrefs.SetInt("SteamRestore", 0);
            Boot();
            // Four saves with gold 4, 5, 6 and 7; the fourth pushes the first out of Saves/.
            foreach (int gold in new[] { 4, 5, 6, 7 })
            {
                SetGold(gold);
                Save();
            }
            string[] saves = LocalSaves(data);
            Assert.Equal(3, saves.Length);
            Restart();
            Assert.Equal(7, ShopData.Instance.Gold);

            // A save cut short (empty) or damaged is passed over for the next newest.
            File.WriteAllText(Path.Combine(data, "Saves", saves[2]), "");
            File.WriteAllText(Path.Combine(data, "Saves", saves[1]), "{ \"timestamp\": \"2026");
            Restart();
            Assert.Equal(5, ShopData.Instance.Gold);

            // When none can be read, they are taken for saves of the old binary format and copied to LegacySaves/.
            File.WriteAllText(Path.Combine(data, "Saves", saves[0]), "garbage");
            Restart();
            // 3 gold is what a new run starts with.
            Assert.Equal(3, ShopData.Instance.Gold);
            Assert.Equal(saves, Directory.GetFiles(Path.Combine(data, "LegacySaves")).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Empty(Engine.Exceptions);
        }

        // Before the JSON saves, each save was a dictionary written with the BinaryFormatter: the zones as a list, the
        // achievements as a flat progress table. Older still, Saves/campaign1.bin held a CampaignSaveData (SaveManager).
        [Fact]
        public void ALegacyBinarySaveIsCopiedToLegacySavesAndConvertedToTheJsonSave()
        {
            string data = Game.Fresh();
            Directory.CreateDirectory(Path.Combine(data, "Saves"));
            var old = new Dictionary<string, object>
            {
                ["timestamp"] = "20200101000000000",
                ["zones"] = new List<Zone> { new Zone(ZoneStates.Beaten), new Zone(ZoneStates.Unlocked), new Zone(ZoneStates.Locked),
                    new Zone(ZoneStates.Locked), new Zone(ZoneStates.Locked) },
                ["achievements"] = new Dictionary<string, int> { ["achievement_009"] = 1 },
            };
            File.WriteAllBytes(Path.Combine(data, "Saves", "Save_1_20200101000000000.king"), ConversionUtils.GetBytes(old));
            Boot();
            // The start converts the save and writes a JSON one, whose "zones" AssertMigrated
            // reads back from the newest local file.
            AssertMigrated(data);
            // The one legacy file is kept as a copy under LegacySaves.
            Assert.Single(Directory.GetFiles(Path.Combine(data, "LegacySaves")));

            // The converted save is a JSON save like any other: the next start reads it.
            Restart();
            AssertMigrated(data);

            data = Game.Fresh();
            new GameObject("SaveManager").AddComponent<SaveManager>().SaveProgress(new CampaignSaveData
            {
                Zones = (List<Zone>)old["zones"],
                AchievementProgress = new Dictionary<string, int> { ["Achievement_achievement_009"] = 1 },
            });
            Restart();
            AssertMigrated(data);
            Assert.Empty(Engine.Exceptions);
        }

        // ResetRun (a scene button's target; nothing in code calls it): ForceResetRun starts the run anew (the King alone,
        // 3 gold, no map) and, once the Forest is beaten, rolls the run's starter items (an epic and a rare) into the bag;
        // ResetRunButKeepInitialItems starts it again with those same items.
        [Fact]
        public void ResetRunStartsTheRunAnewWithItsStarterItems()
        {
            Game.Fresh();
            Boot();
            // A beaten Forest is what makes the reset roll starter items.
            ZonesManager.Instance.CompleteZone(Content.Zone(ZoneId.Forest));
            // Layer 1 and 10 gold, so the reset's return to layer 0 and 3 gold can be seen.
            ReachFirstLayer();
            SetGold(10);
            var reset = new GameObject("Reset").AddComponent<ResetRun>();

            reset.ForceResetRun();
            Frames.Run(1);
            Assert.Equal((3, 1), (ShopData.Instance.Gold, ShopData.Instance.RerollCost));
            Assert.Equal(new List<string> { null, null, null, null, "king:1" }, Party());
            Assert.Equal(0, MapGlobalInfo.actualLayer);
            List<string> starter = Bag();
            Assert.Equal(new[] { "epic", "rare" }, BagData.Instance.BagItems.Take(2).Select(i => i.Rarity.ToLower()));
            Assert.All(starter.Skip(2), Assert.Null);

            // One starter item is taken out, so keeping the initial items has to put it back.
            BagData.Instance.RemoveItem(BagData.Instance.BagItems[0]);
            reset.ResetRunButKeepInitialItems();
            Frames.Run(1);
            Assert.Equal(starter, Bag());
            // Exactly two item objects are under the holder, so neither reset left extra ones
            // behind.
            Assert.Equal(2, BagData.Instance.ItemHolder.Cast<Transform>().Count());
            Assert.Empty(Engine.Exceptions);
        }

        // Continue needs a run under way (past the first shop) saved by this version of the game; a build's suffix
        // after "-" does not count.
        [Theory]
        [InlineData("0.9.2", false)]
        [InlineData("1.0.0-b2", true)]
        public void ContinueIsOfferedOnlyForARunSavedByACompatibleVersion(string savedBy, bool canContinue)
        {
            Game.Fresh();
            Boot();
            ReachFirstLayer();
            // Set before the save, which records it. "1.0.0-b2" counts as compatible and "0.9.2"
            // does not.
            Application.version = savedBy;
            Save();

            Restart();
            // The run loads either way, and only Continue depends on the version.
            Assert.Equal(1, MapGlobalInfo.actualLayer);
            Assert.Equal(canContinue, Commands.Find("Canvas/MainMenu/Continue").GetComponent<Button>().interactable);
            Assert.Empty(Engine.Exceptions);
        }

        private static void AssertMigrated(string data)
        {
            Assert.Equal(new[] { ZoneStates.Beaten, ZoneStates.Unlocked, ZoneStates.Locked, ZoneStates.Locked, ZoneStates.Locked },
                ZonesManager.Instance.ZonesData.Select(z => z.Status));
            // achievement_009 is at index 9.
            Assert.Equal(1, AchievementManager.Instance.AchievementsDataList[9].Progress);
            Assert.True(AchievementManager.Instance.AchievementsDataList[9].Completed);
            Assert.NotNull(JObject.Parse(File.ReadAllText(Path.Combine(data, "Saves", LocalSaves(data).Last())))["zones"]);
        }
    }
}
