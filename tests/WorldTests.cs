// Zones, the map of nodes, mystery and treasure events.
using System.Collections.Generic;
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
    public class WorldTests
    {
        private static void Run(string command)
        {
            // Thirty frames give the command's scene load and UI updates time to land before the
            // asserts read them.
            Commands.Execute(command);
            Frames.Run(30);
        }

        private static List<MapNode> Nodes() => Commands.Find("Canvas/Map/Nodes").GetComponentsInChildren<MapNode>().ToList();

        /// <summary>
        /// Every node is named MapNode(Clone), so the sibling index picks out which one the click
        /// path means.
        /// </summary>
        private static string PathOf(MapNode node) => "Canvas/Map/Nodes/MapNode(Clone)[" + node.transform.GetSiblingIndex() + "]";

        // Only this node of Resources/Interactions is drawn for the next event.
        private static void OnlyEvent(string name)
        {
            // Names are trimmed before comparing. The possible-nodes list is rebuilt from the
            // narrowed list, so it must run after the assignment.
            InteractionNodeData.Instance.nodeDataList = InteractionNodeData.Instance.GetComponentsInChildren<InteractionNodeValues>()
                .Where(n => n.nodeName.Trim() == name).ToList();
            InteractionNodeData.Instance.PopulatePossibleNodesList();
        }

        // The King alone, then heroes of the content in their places (PartyData's index: 0 front, 1 left, 2 back,
        // 3 right) at a level, as the shop leaves them.
        private static void Party(params (string id, int place, int level)[] heroes)
        {
            PartyData.Instance.SetUp();
            foreach ((string id, int place, int level) in heroes)
            {
                // The hero is a copy under HeroHolder, so setting its level leaves the content's
                // hero unchanged.
                HeroDataRework hero = Object.Instantiate(HeroDataManager.Instance.GetHeroByID(id), PartyData.Instance.HeroHolder);
                hero.Level = level;
                PartyData.Instance.HeroesRework[place] = hero;
            }
        }

        // The mystery (the event drawn) or treasure room, entered as MapProgress enters it.
        private static void EnterRoom(Interaction room, string ev = null)
        {
            // The event pool is narrowed before the scene loads, so the room can only draw that
            // event.
            if (ev != null) OnlyEvent(ev);
            MapGlobalInfo.nodeInteraction = room;
            LevelLoader.Instance.GoToScene("Interaction");
            Frames.Run(30);
            Assert.Equal("Interaction", SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Unity's bool conversion drops empty or destroyed bag slots.
        /// </summary>
        private static List<string> BagItems() => BagData.Instance.BagItems.Where(i => i).Select(i => i.Name).ToList();

        private const string Options = "BardInteraction(Clone)/Canvas/Options/";

        // A locked zone can't be selected; selecting an unlocked one makes it the run's zone (its stages loaded for
        // the fights) and shows its tooltip; Play opens the first shop.
        [Fact]
        public void SelectingAZoneShowsItAndPlayStartsARunThere()
        {
            Game.Fresh();
            Boot();
            Run("click Canvas/MainMenu/NewRun");
            Frames.Run(30);
            // Play stays disabled until a zone is selected.
            Assert.False(Commands.Find("Canvas/World/Play").GetComponent<Button>().interactable);

            Run("click Canvas/World/Zones/Frost");
            // Frost is locked, so the click leaves the title unselected.
            Assert.Equal("Select a zone", Text("Canvas/World/Title"));
            Assert.False(Commands.Find("Canvas/World/Play").GetComponent<Button>().interactable);

            Run("click Canvas/World/Zones/Forest");
            Assert.Equal("Forest", Text("Canvas/World/Title"));
            Assert.Equal("A quiet wood where the kingdom's trouble starts.", Text("Canvas/World/ZoneTooltip/Flavor"));
            Assert.True(Commands.Find("Canvas/World/Zones/Forest/Arrow").activeSelf);
            ZoneData forest = Content.Zone(ZoneId.Forest);
            Assert.Same(forest, ZonesManager.Instance.CurrentZone);
            // Selecting the zone already hands its stages to the combat manager, before Play.
            Assert.Same(forest.Stage1, CombatManager.Instance.Stage1);

            Run("click Canvas/World/Play");
            Assert.Equal("Shop Rework First", SceneManager.GetActiveScene().name);
            Assert.Equal(ZoneId.Forest, MapGlobalInfo.zone);
            Assert.Empty(Engine.Exceptions);
        }

        // A boss win completes its zone and unlocks the next; a boss achievement (047, 048, 049, 066) does the same
        // for its zone; both are kept under "zones" and shown in the menu after a restart.
        [Fact]
        public void ABossWinOrABossAchievementUnlocksTheNextZone()
        {
            Game.Fresh();
            Boot();
            Run("click Canvas/MainMenu/NewRun");
            Frames.Run(30);
            Run("click Canvas/World/Zones/Forest");
            HeroDataManager.Instance.GenerateRunHeroPool();
            CombatManager.Instance.LoadBossSpawn();
            CombatManager.Instance.LevelComplete(true);
            Frames.Run(30);
            // The forest comes first in ZonesData. Its boss win beats it and unlocks only the zone
            // after it.
            Assert.Equal(new[] { ZoneStates.Beaten, ZoneStates.Unlocked, ZoneStates.Locked, ZoneStates.Locked, ZoneStates.Locked },
                ZonesManager.Instance.ZonesData.Select(z => z.Status));

            // Boss3 beats the third zone and unlocks the fourth. The state is saved before the
            // restart, so the menu must read it back from the save.
            AchievementManager.Instance.ApplyProgress("Boss3", 1);
            ZonesManager.Instance.UnlockThroughAchievement();
            WickedSaveManager.Instance.SaveAll();

            Game.Restart();
            Boot();
            Run("click Canvas/MainMenu/NewRun");
            Frames.Run(30);
            Assert.Equal(new[] { ZoneStates.Beaten, ZoneStates.Unlocked, ZoneStates.Beaten, ZoneStates.Unlocked, ZoneStates.Locked },
                ZonesManager.Instance.ZonesData.Select(z => z.Status));
            Assert.Equal(new[] { ZoneStates.Beaten, ZoneStates.Unlocked, ZoneStates.Beaten, ZoneStates.Unlocked, ZoneStates.Locked },
                Commands.Find("Canvas/World/Zones").GetComponentsInChildren<ZoneBehaviour>().Select(z => z.ZoneState));
            Assert.True(Commands.Find("Canvas/World/Zones/Forest/Crown").activeSelf);
            Assert.True(Commands.Find("Canvas/World/Zones/Dreek/Lock").activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        // A new run's Go shows a generated map; only the first layer's nodes can be entered: a click on another
        // node does nothing, a click on one of them enters its fight; once the fight is won the node is visited and the
        // nodes it leads to are the next choice.
        [Fact]
        public void ANewRunShowsAMapWhereOnlyAReachableNodeEntersItsRoom()
        {
            Game.Fresh();
            Boot();
            NewRunToTheMap();
            List<MapNode> nodes = Nodes();
            Assert.Equal("Act I", Text("Canvas/Map/Title"));
            Assert.Equal(MapProgress.Instance.mapStructure.Count, nodes.Count);
            Assert.All(nodes, n => Assert.Equal(n.Layer == 1, n.CanEnter));

            MapNode far = nodes.First(n => n.Layer == 2);
            // A layer 2 node can't be entered yet, so the click leaves the shop scene and the node
            // unvisited.
            Run("click " + PathOf(far));
            Assert.Equal("Shop Rework First", SceneManager.GetActiveScene().name);
            Assert.False(far.MapNodeData.Visited);

            MapNodeData first = nodes.First(n => n.CanEnter).MapNodeData;
            Run("click " + PathOf(nodes.First(n => n.CanEnter)));
            Assert.Equal("Combat", SceneManager.GetActiveScene().name);
            // Entering a fight doesn't mark the node visited or move the layer. Only the win does
            // that.
            Assert.False(first.Visited);
            Assert.Equal(0, MapGlobalInfo.actualLayer);
            Assert.All(MapProgress.Instance.mapStructure, d => Assert.Equal(d.Layer == 1, d.CanEnter));

            WinFight();
            Assert.True(first.Visited);
            // After the win, exactly the node's connections are enterable, and no other node.
            Assert.Equal(first.Connections.OrderBy(i => i), MapProgress.Instance.mapStructure.Where(d => d.CanEnter).Select(d => d.ID).OrderBy(i => i));
            Assert.NotEmpty(first.Connections);
            Assert.Empty(Engine.Exceptions);
        }

        // Act I is 9 layers from its first fights (layer 1) to one mystery node (layer 9); its first three layers
        // are fights. Past layer 9 comes act II: a new map of 12 layers (10 to 21) that ends in the boss node.
        [Fact]
        public void ActOneHasNineLayersAndActTwoTwelveEndingInTheBoss()
        {
            Game.Fresh();
            Boot();
            NewRunToTheMap();
            List<MapNodeData> map = MapProgress.Instance.mapStructure;
            Assert.Equal(Enumerable.Range(1, 9), map.Select(d => d.Layer).Distinct().OrderBy(l => l));
            Assert.Equal(NodeTypes.Mystery, map.Single(d => d.Layer == 9).Type);
            Assert.All(map.Where(d => d.Layer <= 3), d => Assert.Equal(NodeTypes.Combat, d.Type));
            Assert.DoesNotContain(map, d => d.Type == NodeTypes.Boss);
            // Every node before layer 9 links to at least one node in the next layer, so no path
            // stops short of the mystery.
            Assert.All(map.Where(d => d.Layer < 9), d => Assert.Contains(d.Connections, id => map.Single(e => e.ID == id).Layer == d.Layer + 1));

            // Progressing through layer 9 clears the map, so the next Go generates act II instead
            // of reloading act I.
            MapGlobalInfo.ProgressToLayer(Nodes().Single(n => n.Layer == 9));
            Assert.Null(MapProgress.Instance.mapStructure);
            SceneManager.LoadScene("Shop Rework");
            Frames.Run(30);
            Run("click Canvas/Go");
            map = MapProgress.Instance.mapStructure;
            Assert.Equal("Act II", Text("Canvas/Map/Title"));
            // Range(10, 12) is the layers 10 to 21.
            Assert.Equal(Enumerable.Range(10, 12), map.Select(d => d.Layer).Distinct().OrderBy(l => l));
            Assert.Equal(NodeTypes.Boss, map.Single(d => d.Layer == 21).Type);
            // At the start of act II only its first layer can be entered.
            Assert.Equal(map.Where(d => d.Layer == 10), map.Where(d => d.CanEnter));
            Assert.Empty(Engine.Exceptions);
        }

        // Each node type enters its room: an elite fights its hero's themed waves, the event node fights in the
        // event's scene, and in act II the treasure opens the chest and the boss node starts the boss fight.
        [Fact]
        public void EachNodeTypeEntersItsRoom()
        {
            Game.Fresh();
            Boot();
            // This is set before the map is generated so that the map holds an EventNode.
            InteractionNodeData.Instance.activateEventNode = true;
            NewRunToTheMap();
            (string scene, CombatDifficulties difficulty) Enter(NodeTypes type)
            {
                // After each room, Enter goes back to the shop and presses Go, so the next call
                // finds the map again. The difficulty the room set is read after that.
                MapProgress.Instance.PrepareRoomData(Nodes().First(n => n.Type == type));
                Frames.Run(30);
                string scene = SceneManager.GetActiveScene().name;
                SceneManager.LoadScene("Shop Rework");
                Frames.Run(30);
                Run("click Canvas/Go");
                return (scene, CombatManager.Instance.Difficulty);
            }

            Assert.Equal(("Combat", CombatDifficulties.Elite), Enter(NodeTypes.Elite));
            Assert.Equal(("Combat Koiland", CombatDifficulties.Event), Enter(NodeTypes.EventNode));

            MapGlobalInfo.ProgressToLayer(Nodes().Single(n => n.Layer == 9));
            SceneManager.LoadScene("Shop Rework");
            Frames.Run(30);
            Run("click Canvas/Go");
            MapProgress.Instance.PrepareRoomData(Nodes().Single(n => n.Type == NodeTypes.Treasure));
            Frames.Run(30);
            Assert.NotNull(Commands.Find("TreasureInteraction(Clone)/Canvas/Chest"));
            SceneManager.LoadScene("Shop Rework");
            Frames.Run(30);
            Run("click Canvas/Go");
            Assert.Equal(("Combat", CombatDifficulties.Boss), Enter(NodeTypes.Boss));
            Assert.True(CombatManager.Instance.BossFight);
            Assert.Empty(Engine.Exceptions);
        }

        // A run that starts with events (InteractionNodeData.forceStartWithInteractions) has mystery
        // nodes first; entering one shows the event, and the King's choice gives what its text says. The map and the
        // node visited on it are saved with the choice, and come back after a restart with Continue.
        [Fact]
        public void AMysteryNodesChoiceGivesWhatItSaysAndTheMapSurvivesARestart()
        {
            // Fresh returns the data folder, which is used below to read the save file directly.
            string data = Game.Fresh();
            Boot();
            // Both are set before the map is generated. The first layer is then mystery nodes, and
            // each one draws the Campfire.
            InteractionNodeData.Instance.forceStartWithInteractions = true;
            OnlyEvent("Campfire");
            NewRunToTheMap();
            MapNode mystery = Nodes().First(n => n.CanEnter);
            Assert.Equal(NodeTypes.Mystery, mystery.Type);
            Run("click " + PathOf(mystery));
            Assert.Equal("Interaction", SceneManager.GetActiveScene().name);
            Assert.Equal("<color=#FFD600>Campfire</color>", Text("BardInteraction(Clone)/Canvas/Title"));
            Assert.Equal("Search the ashes.", Text(Options + "Option0/Text"));

            int gold = ShopData.Instance.Gold;
            Run("click BardInteraction(Clone)/Canvas/Description");
            Run("click " + Options + "Option0");
            Assert.Equal(gold + 4, ShopData.Instance.Gold);
            // The colour tags are stripped so that only the words are compared.
            Assert.Equal("Gain 4 gold.", Text("BardInteraction(Clone)/Canvas/Description").Replace("<color=#FFD600>", "").Replace("</color>", ""));
            Assert.NotNull(Commands.Find("BardInteraction(Clone)/Canvas/Continue"));
            List<(int, int, bool)> before = MapProgress.Instance.mapStructure.Select(d => (d.ID, d.Layer, d.Visited)).ToList();

            Game.Restart();
            Boot();
            Run("click Canvas/MainMenu/Continue");
            Assert.Equal("Shop Rework", SceneManager.GetActiveScene().name);
            // The events left to draw come back too (the shop saves them again): only the Campfire was left.
            JObject saved = JObject.Parse(File.ReadAllText(Directory.GetFiles(Path.Combine(data, "Saves"), "Save_1_*.king").Max()));
            // The file name that sorts last is taken as the latest save.
            Assert.Equal(new[] { "Campfire" }, saved["InteractionNodeData"]["nodesToPick"].Select(n => ((string)n).Trim()));
            Run("click Canvas/Go");
            // IDs, layers and visited flags must come back unchanged from the save.
            Assert.Equal(before, MapProgress.Instance.mapStructure.Select(d => (d.ID, d.Layer, d.Visited)).ToList());
            MapNode visited = Nodes().Single(n => n.Visited);
            Assert.Equal(mystery.ID, visited.ID);
            Assert.Equal(visited.MapNodeData.Connections.OrderBy(i => i), Nodes().Where(n => n.CanEnter).Select(n => n.ID).OrderBy(i => i));
            Assert.Empty(Engine.Exceptions);
        }

        // Each loot command of an option does what its text says: gold:, itemid: and goldLoss: (the merchant's
        // ware), token: (added to the party's tokens), heroLevelUp:, heroRemove: (the hero leaves, his items to the bag),
        // duplicate: (a copy of the hero joins at his level); the chest gives its loot when opened.
        [Fact]
        public void EachLootCommandDoesWhatItsOptionSays()
        {
            Game.Fresh();
            Boot();
            // NewGame starts a run without zone selection or a map. The rooms below are entered
            // directly.
            Commands.Find("Canvas/MainMenu").GetComponent<ContinueGame>().NewGame();

            // The druid is at the front (place 0) at level 1. The training option raises him one
            // level, to 2.
            Party(("druid", 0, 1));
            EnterRoom(Interaction.Default, "Campfire");
            Assert.Equal("Train by the fire.", Text(Options + "Option1/Text"));
            Run("click " + Options + "Option1");
            Assert.Equal(2, PartyData.Instance.HeroesRework[0].Level);

            Party(("druid", 0, 1));
            // From 5 gold, the merchant's ware costs 2, leaving 3, and gives the first content
            // item.
            ShopData.Instance.Gold = 5;
            EnterRoom(Interaction.Default, "WanderingMerchant");
            Run("click " + Options + "Option0");
            Assert.Equal(3, ShopData.Instance.Gold);
            Assert.Equal(new[] { Content.Items[0].Name }, BagItems());
            Assert.NotNull(Commands.Find("BardInteraction(Clone)/Canvas/Loot/Loot0/ItemIncome(Clone)"));

            Party(("druid", 0, 1));
            EnterRoom(Interaction.Default, "WanderingMerchant");
            Run("click " + Options + "Option1");
            Assert.Equal(new[] { ("Frenzy", 2) }, ShopData.Instance.Tokens.Select(t => (t.Item1.Name, t.Item2)));
            Assert.Equal("2", Text("HUD/Tokens/Token(Clone)/Count"));

            Party(("druid", 0, 2), ("ranger", 3, 2));
            // The item the druid wears must reach the bag when he leaves.
            PartyData.Instance.HeroesRework[0].Items[0] = Object.Instantiate(Content.Items[1], PartyData.Instance.ItemHolder);
            ShopData.Instance.Gold = 0;
            EnterRoom(Interaction.Default, "MirrorPool");
            Run("click " + Options + "Option1");
            Assert.Null(PartyData.Instance.HeroesRework[0]);
            // From 0 gold, the druid's leaving also pays 8.
            Assert.Equal(8, ShopData.Instance.Gold);
            Assert.Contains(Content.Items[1].Name, BagItems());

            // The ranger at place 3 is duplicated into the empty left place (1) at his level 2, as
            // a separate object.
            Party(("druid", 0, 2), ("ranger", 3, 2));
            EnterRoom(Interaction.Default, "MirrorPool");
            Run("click " + Options + "Option2");
            HeroDataRework copy = PartyData.Instance.HeroesRework[1];
            Assert.Equal(("ranger", 2), (copy.ID, copy.Level));
            Assert.NotSame(PartyData.Instance.HeroesRework[3], copy);

            ShopData.Instance.Gold = 0;
            int items = BagItems().Count;
            // From 0 gold, the chest gives 10 gold and one bag item.
            EnterRoom(Interaction.Treasure);
            Run("click TreasureInteraction(Clone)/Canvas/Chest");
            Assert.Equal(10, ShopData.Instance.Gold);
            Assert.Equal(items + 1, BagItems().Count);
            Assert.NotNull(Commands.Find("TreasureInteraction(Clone)/Canvas/Continue"));
            Assert.Empty(Engine.Exceptions);
        }

        // An option costing more gold than the party holds takes what it has, no more, and still gives its ware;
        // a place without a hero has no option.
        [Fact]
        public void AnOptionBeyondThePartysGoldTakesWhatItHasAndAnEmptyPlaceHasNoOption()
        {
            Game.Fresh();
            Boot();
            Commands.Find("Canvas/MainMenu").GetComponent<ContinueGame>().NewGame();
            // Only the King is left, so only the King's option (Option0) is active.
            Party();
            // With 1 gold against the ware's cost of 2, the whole 1 is taken and the gold stops at
            // 0, not below.
            ShopData.Instance.Gold = 1;
            EnterRoom(Interaction.Default, "WanderingMerchant");
            Assert.Equal(new[] { "Option0" }, Commands.Find(Options).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));

            Run("click " + Options + "Option0");
            Assert.Equal(0, ShopData.Instance.Gold);
            Assert.Equal(new[] { Content.Items[0].Name }, BagItems());
            Assert.Empty(Engine.Exceptions);
        }
    }
}
