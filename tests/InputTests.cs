// The input scheme (InputTypeManager, kept in PlayerPrefs "InputType"), which changes the keys that steer the King
// (PlayerInputMovement), and the keys and controller path through the UI: the navigation keys move the selection, Enter
// and Backspace reach the top input state (InputManager, the *InputState classes, the controller cursor).
using System.Collections.Generic;
using System.Linq;
using BRAVETOR.Levels;
using Newtonsoft.Json.Linq;
using Player;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

using static Tests.Game;

namespace Tests
{
    public class InputTests
    {
        private const string InputMenu = "CoreManagers/Options/InputMenu";

        private static string Scene => SceneManager.GetActiveScene().name;

        private static GameObject Selected => EventSystem.current.Get("m_CurrentSelected") as GameObject;

        // The controller cursor's options, as it shows them beside the selected object.
        private static string[] CursorOptions()
            => Commands.Find("Canvas/Cursor(Clone)/Options").GetComponentsInChildren<TMP_Text>().Select(t => t.text).ToArray();

        /// <summary>
        /// This Boot starts from a fresh game, unlike a plain boot.
        /// </summary>
        private static void Boot()
        {
            Game.Fresh();
            Program.Boot();
            Frames.Run(120);
            Assert.Equal("Menu", Scene);
        }

        private static void IntoTheFirstFight()
        {
            Run("click Canvas/MainMenu/NewRun", "wait 0.5", "click Canvas/World/Zones/Forest", "click Canvas/World/Play", "wait 0.5",
                "click Canvas/Shop/PickRandom", "click Canvas/Go", "wait 0.5");
            MapNode node = Commands.Find("Canvas/Map/Nodes").GetComponentsInChildren<MapNode>().First(n => n.CanEnter && n.Type == NodeTypes.Combat);
            Run($"click Canvas/Map/Nodes/MapNode(Clone)[{node.transform.GetSiblingIndex()}]", "wait 0.5");
            Assert.Equal("Combat", Scene);
        }

        // How far the King goes while the key is held for half a second.
        private static float Steer(string key)
        {
            Vector3 from = KingController.Instance.transform.position;
            Run($"hold {key}", "wait 0.5", $"release {key}");
            return Vector3.Distance(from, KingController.Instance.transform.position);
        }

        // The mouse in use, a fight starts on the scheme chosen in the options, "WASD/Mouse" at first: the arrows move
        // the King as W does. Switching the scheme in the options steers him at once by its keys: on "Twin Sticks" the
        // arrows only turn him, on "WASD/Arrows Only" (the mouse aims, its buttons move him) W no longer moves him. The
        // scheme is kept.
        [Fact]
        public void SwitchingTheInputSchemeChangesWhichKeysSteerTheKing()
        {
            Boot();
            IntoTheFirstFight();
            // On WASD/Mouse the arrows move the King as W does: over 1 unit in half a second.
            Assert.True(Steer("UpArrow") > 1f);

            // Escape opens the options in the middle of the fight; the next Escape closes them.
            Run("key Escape");
            Assert.Equal("WASD/Mouse", Text($"{InputMenu}/InputType"));
            Run($"click {InputMenu}/InputNext");
            Assert.Equal("Twin Sticks", Text($"{InputMenu}/InputType"));
            Run("key Escape");
            // Under 0.05 units: on Twin Sticks the arrows only turn the King.
            Assert.True(Steer("UpArrow") < 0.05f);
            Assert.True(Steer("W") > 1f);

            // Two Prev steps from Twin Sticks wrap past WASD/Mouse to WASD/Arrows Only.
            Run("key Escape", $"click {InputMenu}/InputPrev", $"click {InputMenu}/InputPrev");
            Assert.Equal("WASD/Arrows Only", Text($"{InputMenu}/InputType"));
            Run("key Escape");
            Assert.True(Steer("W") < 0.05f);
            // The pref keeps index 3 for WASD/Arrows Only.
            Assert.Equal(3, PlayerPrefs.GetInt("InputType"));
            Assert.Empty(Engine.Exceptions);
        }

        // From the menu to the first shop with keys alone, the selection moves along the navigation links and
        // Enter presses what is selected; in the shop each input state hands over on its key: Enter on a hero for sale opens
        // its options (the cursor's options change, the party's slots show their direction), Backspace closes them, and an
        // arrow then sends the hero to that slot of the party (up: the front).
        [Fact]
        public void KeysMoveTheSelectionAndEachInputStateHandsOverOnItsKey()
        {
            Boot();
            Assert.Equal("NewRun", Selected.name);
            Run("key DownArrow");
            Assert.Equal("Continue", Selected.name);
            // Up goes back to NewRun before Return starts the run.
            Run("key UpArrow", "key Return", "wait 0.5");
            Assert.Equal("World", Scene);
            Run("wait 0.2");
            Assert.Equal("Dreek", Selected.name);
            for (int i = 0; i < 4; i++) Run("key LeftArrow");
            Run("key Return", "key DownArrow", "key Return", "wait 0.5");
            Assert.Equal("Shop Rework First", Scene);

            Assert.Equal("PickRandom", Selected.name);
            Run("key UpArrow");
            ShopHero hero = Selected.GetComponent<ShopHero>();
            Run("key LeftArrow");
            Assert.NotSame(hero, Selected.GetComponent<ShopHero>());
            hero = Selected.GetComponent<ShopHero>();
            string id = hero.HeroDataL.ID;
            Assert.Equal(new[] { "Select", "Sell", "Info" }, CursorOptions());

            Run("key Return");
            Assert.Equal(new[] { "Cancel", "Sell", "Choose a slot" }, CursorOptions());
            // While a slot is being chosen, the party's slots show their hotkeys.
            Assert.Contains("Hotkey [hotkey0]", Commands.Show(Commands.Find("Canvas/Party")));
            Run("key Backspace");
            Assert.Equal(new[] { "Select", "Sell", "Info" }, CursorOptions());
            Assert.DoesNotContain("Hotkey", Commands.Show(Commands.Find("Canvas/Party")));

            // Up sends the hero to the front slot, index 0.
            Run("key Return", "key UpArrow");
            Assert.Equal(id, PartyData.Instance.HeroesRework[0].ID);
            Assert.True(Commands.Find("Canvas/Go").GetComponent<Button>().interactable);
            Assert.Empty(Engine.Exceptions);
        }

        // A selected option row takes left and right: the input scheme (ButtonOptionSelector) goes round its four
        // choices both ways; a volume slider (SliderSelector) moves while the key is held and stops when it is released.
        [Fact]
        public void TheSelectedOptionRowsTakeLeftAndRight()
        {
            Boot();
            Run("click Canvas/MainMenu/Options", $"click {InputMenu}/InputType");
            Run("key LeftArrow");
            // Left from WASD/Mouse wraps to index 3; two Rights then go 3 → 0 → 1, which is Twin
            // Sticks.
            Assert.Equal(("WASD/Arrows Only", 3), (Text($"{InputMenu}/InputType"), InputTypeManager.Instance.inputType));
            Run("key RightArrow", "key RightArrow");
            Assert.Equal(("Twin Sticks", 1), (Text($"{InputMenu}/InputType"), InputTypeManager.Instance.inputType));

            Slider music = Commands.Find("CoreManagers/Options/AudioMenu/Music").GetComponent<Slider>();
            Run("click CoreManagers/Options/AudioMenu/Music", "hold LeftArrow", "wait 0.45", "release LeftArrow");
            Assert.Equal(0.875f, music.value, 3);
            Run("wait 1");
            // After release the slider stays where it stopped.
            Assert.Equal(0.875f, music.value, 3);

            // A restart without Fresh keeps PlayerPrefs, so the scheme chosen here comes back.
            Game.Restart();
            Program.Boot();
            Frames.Run(120);
            Assert.Equal(1, InputTypeManager.Instance.inputType);
            Assert.Empty(Engine.Exceptions);
        }

        // The shop after a fight, with keys alone. The selection starts on the first hero for sale and the arrows move
        // it to the nearest cell that way on screen. Enter picks a hero and an arrow buys it into that party slot (left);
        // Enter picks an item and B buys it into the bag (Backspace lets go); below the items is the Maw; Enter and an arrow
        // put an item on that slot's hero; X sells the selected party hero to the Maw (its tokens, its item to the bag), then
        // that item from the bag; R rerolls, E locks; the tokens lead to Go, and Enter on Go opens the map.
        [Fact]
        public void TheShopIsUsedWithKeysAlone()
        {
            Boot();
            Run("click Canvas/MainMenu/NewRun", "wait 0.5", "click Canvas/World/Zones/Forest", "click Canvas/World/Play", "wait 0.5",
                "click Canvas/Shop/PickRandom");
            // Stands in for the map and a won fight (their own jobs): the next layer, the fight's gold, back to the shop.
            MapGlobalInfo.LoadSavableData(new JObject { ["actualLayer"] = MapGlobalInfo.actualLayer + 1 });
            ShopData.Instance.ChangeGold(20);
            LevelLoader.Instance.GoToScene("Shop Rework");
            Frames.Run(90);
            Assert.Equal("Shop Rework", Scene);
            ShopData shop = ShopData.Instance;
            List<HeroDataRework> party = PartyData.Instance.HeroesRework;
            List<ItemData> bag = BagData.Instance.BagItems;
            // The selection must be the very object at that path.
            void Is(string path) => Assert.Same(Commands.Find(path), Selected);

            Is("Canvas/Shop/Heroes/ShopHero[0]");
            string hero = Selected.GetComponent<ShopHero>().HeroDataL.ID;
            int gold = shop.Gold;
            // Left buys the hero into party slot 1, since slot 0 holds the one picked in the first
            // shop.
            Run("key Return", "key LeftArrow");
            Assert.Equal(hero, party[1].ID);
            Assert.True(shop.Gold < gold);

            Run("key DownArrow");
            Is("Canvas/Shop/Items/ShopItem[0]");
            string bagged = Selected.GetComponent<ShopItem>().ItemDataL.ID;
            // B bags the item and Backspace lets go of it, so the next Down moves the selection to
            // the Maw.
            Run("key Return", "key b", "key Backspace", "key DownArrow");
            Assert.Equal(bagged, bag[0].ID);
            Is("Canvas/Maw");
            Run("key UpArrow");
            Is("Canvas/Shop/Items/ShopItem[1]");
            string worn = Selected.GetComponent<ShopItem>().ItemDataL.ID;
            Run("key Return", "key LeftArrow");
            Assert.Equal(worn, party[1].Items[0].ID);

            Run("key RightArrow", "key RightArrow");
            Is("Canvas/Shop/Lock");
            Run("key RightArrow");
            Is("Canvas/Party/PartyHero[1]");
            gold = shop.Gold;
            // Selling the hero returns tokens and gold, and the item he wore goes to bag slot 1.
            Run("key x");
            Assert.Null(party[1]);
            Assert.NotEmpty(shop.Tokens);
            Assert.Equal(worn, bag[1].ID);
            Assert.True(shop.Gold > gold);
            Run("key DownArrow", "key LeftArrow");
            Is("Canvas/Bag/Slot[1]");
            ItemData sold = bag[1];
            gold = shop.Gold;
            Run("key x");
            Assert.NotSame(sold, bag[1]);
            Assert.True(shop.Gold > gold);

            // The locked stock is copied first, so the comparison is against the contents before
            // the reroll.
            List<HeroDataRework> stock = shop.LockedHeroes.ToList();
            gold = shop.Gold;
            Run("key r", "key e");
            Assert.NotEqual(stock, shop.LockedHeroes);
            // The reroll costs 1 gold, and locking costs nothing.
            Assert.Equal(gold - 1, shop.Gold);
            Assert.True(shop.Locked);

            Run("key UpArrow", "key RightArrow", "key RightArrow", "key RightArrow");
            Assert.NotNull(Selected.GetComponent<ShopTokenDisplay>());
            Run("key RightArrow");
            Is("Canvas/Go");
            Run("key Return");
            Assert.True(Commands.Find("Canvas/Map").activeInHierarchy);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
