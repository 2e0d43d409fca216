// The main menu, difficulty and run modifiers, audio volumes, display and comfort options,
// language and the pause menu, played through the start as a player would, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BRAVETOR.Levels;
using BRAVETOR.Utilities;
using Newtonsoft.Json.Linq;
using Player;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WickedCustomScripts;
using Xunit;

using static Tests.Game;

namespace Tests
{
    /// <summary>
    /// Each case starts from fresh data and a boot to the menu, and ends by requiring that the
    /// engine logged no exception.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// The volume sliders and the display, comfort and pause buttons all live under this one
        /// options object.
        /// </summary>
        private const string Audio = "CoreManagers/Options/AudioMenu";

        // Boots to the menu, with every saveable manager loaded and the options read once (AudioMenuOpener.Start).
        private static void Play(params string[] commands)
        {
            // A command the engine refuses fails the case right there, not at a later assertion
            // that would hide which path was wrong.
            foreach (string command in commands) Assert.True(Commands.Execute(command));
        }

        /// <summary>
        /// A toggle shows its state only through the enabled Image on its Marker child; a path
        /// without that child throws.
        /// </summary>
        private static bool Marked(string path) => Commands.Find(path + "/Marker").GetComponent<Image>().enabled;

        /// <summary>
        /// Looked up on every use, since a restart or a scene change brings a new button object.
        /// </summary>
        private static Button Continue => Commands.Find("Canvas/MainMenu/Continue").GetComponent<Button>();

        private static string Scene => SceneManager.GetActiveScene().name;

        // From the menu: a new run in the Forest with a random first hero, the map, and one of its first nodes: a fight.
        private static void IntoTheFirstFight()
        {
            Play("click Canvas/MainMenu/NewRun", "wait 0.5", "click Canvas/World/Zones/Forest", "click Canvas/World/Play", "wait 0.5");
            Assert.Equal("Shop Rework First", Scene);
            Play("click Canvas/Shop/PickRandom", "click Canvas/Go", "wait 0.5");
            // First throws when no enterable combat node exists, so the map's first layer must
            // hold at least one fight.
            MapNode node = Commands.Find("Canvas/Map/Nodes").GetComponentsInChildren<MapNode>().First(n => n.CanEnter && n.Type == NodeTypes.Combat);
            // Every node has the same clone name, so the node is addressed by its sibling index.
            Play($"click Canvas/Map/Nodes/MapNode(Clone)[{node.transform.GetSiblingIndex()}]", "wait 0.5");
            Assert.Equal("Combat", Scene);
        }

        /// <summary>
        /// The file whose name sorts last is taken as the newest; First throws when Saves holds no
        /// Save_1_ file.
        /// </summary>
        private static string NewestSave(string data)
            => new DirectoryInfo(Path.Combine(data, "Saves")).GetFiles("Save_1_*.king").OrderByDescending(f => f.Name).First().FullName;

        /// <summary>
        /// The private static field is read by reflection; if it is renamed, GetField returns null
        /// and the cast throws.
        /// </summary>
        private static bool DreekInitialized()
            => (bool)typeof(DreekProgressController).GetField("initialized", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        // ---- Main menu ----

        // With no save, Continue is disabled and its click does nothing; the store button opens the store page; Quit
        // ends the player.
        [Fact]
        public void WithNoSaveContinueIsRefusedAndQuitEndsThePlayer()
        {
            Game.Fresh();
            Boot();

            Assert.False(Continue.interactable);
            Assert.Contains("Continue (disabled)", Commands.Show(Commands.Find("Canvas/MainMenu")));
            Play("click Canvas/MainMenu/Continue", "wait 1");
            Assert.Equal("Menu", Scene);

            // The store button's link only reaches the log, so the log writer is swapped out to
            // catch it.
            TextWriter log = UnityEngine.Debug.Out;
            var output = new StringWriter();
            UnityEngine.Debug.Out = output;
            try
            {
                Play("click Canvas/MainMenu/Store");
            }
            finally
            {
                // Restored in finally, so a failing click does not leave later output going into
                // this StringWriter.
                UnityEngine.Debug.Out = log;
            }
            Assert.Contains("https://store.steampowered.com/app/1059980/Just_King/", output.ToString());

            Play("click Canvas/MainMenu/Quit");
            // Quit only raises the engine's request flag; the process keeps running for the
            // asserts that follow.
            Assert.True(Engine.QuitRequested);
            Assert.Empty(Engine.Exceptions);
        }

        // A run left after its first fight through the pause menu's "save and quit to menu" is offered by Continue, also
        // after a restart, and Continue restores it: the zone, the run's hero pool, then the shop.
        [Fact]
        public void ContinueRestoresARunLeftForTheMenu()
        {
            Game.Fresh();
            Boot();
            IntoTheFirstFight();
            WinFight();
            // Copied to an array so that later changes to the live list cannot alter the expected
            // value.
            string[] pool = HeroDataManager.Instance.RunHeroPool.ToArray();
            Play("key Escape", "click CoreManagers/Options/Buttons/Menu", "wait 0.5");
            Assert.Equal("Menu", Scene);
            Assert.True(Continue.interactable);

            // Restart drops every in-memory value, so what is checked next can only come from the
            // save.
            Game.Restart();
            Boot();
            Assert.True(Continue.interactable);
            // Layer 1, after one fight, is what makes Continue available; layer 0 is refused, as
            // the next case shows.
            Assert.Equal(1, MapGlobalInfo.actualLayer);
            Play("click Canvas/MainMenu/Continue", "wait 0.5");

            // Continue lands in the regular shop, not in the "First" shop a new run opens with.
            Assert.Equal("Shop Rework", Scene);
            Assert.Equal(ZoneId.Forest, ZonesManager.Instance.CurrentZone.zoneId);
            Assert.Equal(pool, HeroDataManager.Instance.RunHeroPool);
            Assert.True(DreekInitialized());
            Assert.Empty(Engine.Exceptions);
        }

        // A save from another version of the game, or of a run still in its first shop (map layer 0), is not continued.
        [Fact]
        public void ContinueIsRefusedForASaveOfAnotherVersionOrOfAMapNotStarted()
        {
            string data = Game.Fresh();
            Boot();
            IntoTheFirstFight();
            WinFight();
            Play("key Escape", "click CoreManagers/Options/Buttons/Save");
            string file = NewestSave(data);
            JObject save = JObject.Parse(File.ReadAllText(file));
            // The save first carries the running version; only that field is rewritten, so the
            // version alone must cause the refusal.
            Assert.Equal(Program.Version, (string)save["SaveVersion"]["SaveVersionString"]);
            save["SaveVersion"]["SaveVersionString"] = "0.9.0";
            File.WriteAllText(file, save.ToString());
            Game.Restart();
            Boot();
            // The layer is still 1 here, which rules out the map rule as the reason Continue is
            // off.
            Assert.Equal(1, MapGlobalInfo.actualLayer);
            Assert.False(Continue.interactable);

            Game.Fresh();
            Boot();
            // Leaving from the first shop, before any fight, saves the run at map layer 0.
            Play("click Canvas/MainMenu/NewRun", "wait 0.5", "click Canvas/World/Zones/Forest", "click Canvas/World/Play", "wait 0.5", "key Escape", "click CoreManagers/Options/Buttons/Menu", "wait 0.5");
            Game.Restart();
            Boot();
            Assert.Equal(0, MapGlobalInfo.actualLayer);
            Assert.False(Continue.interactable);
            Assert.Empty(Engine.Exceptions);
        }

        // A new run forgets the saved one: gold, map progress, the party and the Dreek data start anew.
        [Fact]
        public void NewRunResetsTheRunAndGoesOnToTheFirstShop()
        {
            Game.Fresh();
            Boot();
            IntoTheFirstFight();
            // Gold and NodesMoved are changed so the saved run differs from a new one: gold up by
            // 5, NodesMoved at 2.
            ShopData.Instance.ChangeGold(5);
            DreekProgressController.NodesMoved = 2;
            // The amount is read after the change, because the starting gold is not fixed up to
            // this point.
            int gold = ShopData.Instance.Gold;
            Play("key Escape", "click CoreManagers/Options/Buttons/Menu", "wait 0.5");
            Game.Restart();
            Boot();
            Assert.Equal(gold, ShopData.Instance.Gold);
            // The first four HeroesRework slots are the party; a Unity object converts to false
            // when it is null or destroyed.
            Assert.Contains(PartyData.Instance.HeroesRework.Take(4), h => (bool)h);
            Assert.Equal(2, DreekProgressController.NodesMoved);

            Play("click Canvas/MainMenu/NewRun", "wait 0.5");
            Assert.Equal("World", Scene);
            Play("click Canvas/World/Zones/Forest", "click Canvas/World/Play", "wait 0.5");

            Assert.Equal("Shop Rework First", Scene);
            // A new run always starts with 3 gold, whatever the left run held.
            Assert.Equal(3, ShopData.Instance.Gold);
            Assert.Equal(0, MapGlobalInfo.actualLayer);
            Assert.DoesNotContain(PartyData.Instance.HeroesRework.Take(4), h => (bool)h);
            Assert.Equal(0, DreekProgressController.NodesMoved);
            Assert.Empty(Engine.Exceptions);
        }

        // ---- Difficulty and run modifiers ----

        // The panel's title follows the chosen difficulty, a toggle's marker its modifier; Close keeps the difficulty and
        // both are still there after a restart.
        [Fact]
        public void DifficultyAndModifiersAreChosenInThePanelAndKept()
        {
            Game.Fresh();
            Boot();

            Play("click Canvas/MainMenu/Difficulty", "click Canvas/Difficulty/Panel/Hard", "click Canvas/Difficulty/Panel/PermaDeath");
            // The difficulty name is wrapped in a rich-text colour tag whose value is left
            // unchecked, so only the start and end are compared.
            Assert.StartsWith("Difficulty: <color=", Text("Canvas/Difficulty/Panel/Title"));
            Assert.EndsWith(">Hard</color>", Text("Canvas/Difficulty/Panel/Title"));
            Assert.True(Marked("Canvas/Difficulty/Panel/PermaDeath"));
            // The modifier reaches PlayerPrefs as soon as it is clicked, before Close.
            Assert.Equal(1, PlayerPrefs.GetInt("PermaDeath"));
            Play("click Canvas/Difficulty/Panel/Close");
            // Hard is stored as 2.
            Assert.Equal(2, DifficultyManager.Instance.Difficulty);
            Assert.Equal(2, PlayerPrefs.GetInt("Difficulty"));

            Game.Restart();
            Boot();
            Assert.Equal(2, DifficultyManager.Instance.Difficulty);
            Play("click Canvas/MainMenu/Difficulty");
            Assert.EndsWith(">Hard</color>", Text("Canvas/Difficulty/Panel/Title"));
            Assert.True(Marked("Canvas/Difficulty/Panel/PermaDeath"));
            Assert.False(Marked("Canvas/Difficulty/Panel/CreativeMode"));
            Assert.Empty(Engine.Exceptions);
        }

        // Creative mode: a new run has 999 gold, gold is never spent and achievements make no progress, until it is
        // turned off again.
        [Fact]
        public void CreativeModeKeepsTheGoldAndBlocksAchievements()
        {
            Game.Fresh();
            Boot();
            // The panel stays open after NewRun, which lets the later click turn CreativeMode off
            // again without reopening it.
            Play("click Canvas/MainMenu/Difficulty", "click Canvas/Difficulty/Panel/CreativeMode", "click Canvas/MainMenu/NewRun");

            ShopData.Instance.ChangeGold(-2);
            AchievementManager.Instance.TriggerPatThePets();
            // Creative mode holds the gold at 999, so the -2 leaves no trace.
            Assert.Equal(999, ShopData.Instance.Gold);
            // TriggerPatThePets advances achievement_009, whose progress stays 0 here.
            Assert.Equal(0, AchievementManager.Instance.AchievementsDataList.First(a => a.Id == "achievement_009").Progress);

            Play("click Canvas/Difficulty/Panel/CreativeMode");
            ShopData.Instance.ChangeGold(-2);
            AchievementManager.Instance.TriggerPatThePets();
            // With the mode off the same -2 counts: 999 - 2 = 997.
            Assert.Equal(997, ShopData.Instance.Gold);
            Assert.True(AchievementManager.Instance.AchievementsDataList.First(a => a.Id == "achievement_009").Progress > 0);
            Assert.Empty(Engine.Exceptions);
        }

        // Just King: the first shop's Go is open without a hero and no random hero is offered; the King sets out alone.
        [Fact]
        public void JustKingRunLetsTheKingSetOutAlone()
        {
            Game.Fresh();
            Boot();
            Play("click Canvas/MainMenu/Difficulty", "click Canvas/Difficulty/Panel/JustKingRun", "click Canvas/Difficulty/Panel/Close",
                "click Canvas/MainMenu/NewRun", "wait 0.5", "click Canvas/World/Zones/Forest", "click Canvas/World/Play", "wait 0.5");

            Assert.Equal("Shop Rework First", Scene);
            // Go is open with an empty party, and PickRandom is left out of the shop's shown tree.
            Assert.True(Commands.Find("Canvas/Go").GetComponent<Button>().interactable);
            Assert.DoesNotContain("PickRandom", Commands.Show(Commands.Find("Canvas/Shop")));
            Play("click Canvas/Go", "wait 0.5");
            Assert.NotEmpty(Commands.Find("Canvas/Map/Nodes").GetComponentsInChildren<MapNode>());
            Assert.DoesNotContain(PartyData.Instance.HeroesRework.Take(4), h => (bool)h);
            Assert.Empty(Engine.Exceptions);
        }

        // ---- Audio volumes ----

        // Each slider sets its volume: the menu's music plays at the music volume, the others are the volumes sounds use
        // (a menu button's hover sound plays at the shop volume).
        [Fact]
        public void VolumeSlidersSetTheMusicAndSoundVolumes()
        {
            Game.Fresh();
            Boot();
            // Escape on the menu opens the options; each slider takes a value from 0 to 1.
            Play("key Escape", $"slide {Audio}/Music 0.3", $"slide {Audio}/Effects 0.4", $"slide {Audio}/Shop 0.6", $"slide {Audio}/Bard 0.1");

            AudioSource music = Commands.Find("Music").GetComponent<AudioSource>();
            // Volumes are compared to three decimal places.
            Assert.Equal(0.3f, music.volume, 3);
            Assert.Contains("volume=0.3 playing", Commands.Show(music.gameObject));
            Assert.Equal(0.4f, AudioVolumes.EffectVolume, 3);
            Assert.Equal(0.6f, AudioVolumes.ShopVolume, 3);
            Assert.Equal(0.1f, AudioVolumes.BardVolume, 3);
            Play("key Escape", "hover Canvas/MainMenu/NewRun");
            // A menu hover sound plays at the shop volume (0.6), not at the effects volume (0.4).
            Assert.Equal("menuHover (0.0, 0.0) [menuHover] volume=0.6 playing", Commands.Show(Commands.Find("menuHover")).Trim());
            Assert.Empty(Engine.Exceptions);
        }

        // The volumes are kept: after a restart the sliders, the music and the sound volumes are as they were left.
        [Fact]
        public void VolumesAreKeptAcrossARestart()
        {
            Game.Fresh();
            Boot();
            Play("key Escape", $"slide {Audio}/Music 0.3", $"slide {Audio}/Effects 0.4", $"slide {Audio}/Shop 0.6", $"slide {Audio}/Bard 0.1");

            Game.Restart();
            Boot();
            Assert.Equal(0.3f, Commands.Find("Music").GetComponent<AudioSource>().volume, 3);
            Assert.Equal(0.4f, AudioVolumes.EffectVolume, 3);
            Assert.Equal(0.6f, AudioVolumes.ShopVolume, 3);
            Assert.Equal(0.1f, AudioVolumes.BardVolume, 3);
            Play("key Escape");
            Assert.Equal(0.3f, Commands.Find($"{Audio}/Music").GetComponent<Slider>().value, 3);
            Assert.Equal(0.1f, Commands.Find($"{Audio}/Bard").GetComponent<Slider>().value, 3);
            Assert.Empty(Engine.Exceptions);
        }

        // ---- Display and comfort options ----

        // The options show the chosen frame rate and mark the comfort options; each is kept across a restart.
        [Fact]
        public void DisplayAndComfortOptionsAreSetInTheOptionsAndKept()
        {
            Game.Fresh();
            Boot();
            Play("click Canvas/MainMenu/Options");
            Assert.Equal("Default", Text($"{Audio}/Vsync"));
            Assert.Equal("Default", Text($"{Audio}/Resolution"));
            // Both comfort options start on.
            Assert.True(Marked($"{Audio}/PauseOutFocus") && Marked($"{Audio}/SteamRestore"));

            // From Default, one step forward is 60 fps, which also sets the target frame rate to
            // 60.
            Play($"click {Audio}/VsyncNext", $"click {Audio}/PauseOutFocus", $"click {Audio}/TooltipSize");
            Assert.Equal("60 fps", Text($"{Audio}/Vsync"));
            Assert.Equal(60, Application.targetFrameRate);
            Assert.False(Marked($"{Audio}/PauseOutFocus"));
            Assert.False(GlobalOptions.Instance.pauseOutFocus);
            // The tooltip size's default is not fixed, so its state is read from the marker after
            // the click, and the case holds either way.
            bool large = Commands.Show(Commands.Find($"{Audio}/TooltipSize")).Contains("Marker");
            Assert.Equal(large, TooltipSizeExtra.GetTooltipSizeExtra());
            // The choice is stored as 1 for large and 0 otherwise.
            Assert.Equal(large ? 1 : 0, PlayerPrefs.GetInt("TooltipSizeExtraPref"));

            Game.Restart();
            Boot();
            Play("click Canvas/MainMenu/Options");
            Assert.Equal("60 fps", Text($"{Audio}/Vsync"));
            Assert.False(Marked($"{Audio}/PauseOutFocus"));
            Assert.False(GlobalOptions.Instance.pauseOutFocus);
            Assert.Equal(large, TooltipSizeExtra.GetTooltipSizeExtra());
            Assert.Empty(Engine.Exceptions);
        }

        // The frame-rate choice goes round: back from the first option is the last (120 fps, no vsync).
        [Fact]
        public void VsyncOptionsGoRound()
        {
            Game.Fresh();
            Boot();
            // From Default, two steps back reach Vsync 1, the first option.
            Play("key Escape", $"click {Audio}/VsyncPrev", $"click {Audio}/VsyncPrev");
            Assert.Equal("Vsync 1", Text($"{Audio}/Vsync"));
            Assert.Equal(1, QualitySettings.vSyncCount);
            // One more step back wraps to the last option, which turns vsync off (count 0) and
            // caps the frame rate at 120.
            Play($"click {Audio}/VsyncPrev");
            Assert.Equal("120 fps", Text($"{Audio}/Vsync"));
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(120, Application.targetFrameRate);
            // Forward from the last option wraps back to the first.
            Play($"click {Audio}/VsyncNext");
            Assert.Equal("Vsync 1", Text($"{Audio}/Vsync"));
            Assert.Empty(Engine.Exceptions);
        }

        // On a Steam Deck the first start sets the Deck's screen and large tooltips, once: what the player changes
        // afterwards stays.
        [Fact]
        public void TheFirstStartOnASteamDeckSetsItsOptionsOnce()
        {
            // Set before the boot because the first-start check runs at start-up; it is cleared in
            // finally so no later case boots with it.
            Environment.SetEnvironmentVariable("SteamDeck", "1");
            try
            {
                Game.Fresh();
                Boot();
                Play("key Escape");
                Assert.Equal("1280x800", Text($"{Audio}/Resolution"));
                Assert.True(TooltipSizeExtra.GetTooltipSizeExtra());
                // This flag marks the first start as done; that is why the player's change
                // survives the restart below.
                Assert.Equal(1, PlayerPrefs.GetInt("SteamDeckFirstTry"));
                Play($"click {Audio}/TooltipSize");
                Assert.False(TooltipSizeExtra.GetTooltipSizeExtra());

                Game.Restart();
                Boot();
                Assert.False(TooltipSizeExtra.GetTooltipSizeExtra());
                Assert.Empty(Engine.Exceptions);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SteamDeck", null);
            }
        }

        // Turning the Steam restore back on takes the achievements the Steam account holds: Forest's boss achievement
        // won elsewhere completes Forest and unlocks Frost.
        [Fact]
        public void RestoringFromSteamTakesTheAccountsAchievements()
        {
            string data = Game.Fresh();
            Boot();
            // The option is turned off first, so that turning it back on is what triggers the
            // restore.
            Play("key Escape", $"click {Audio}/SteamRestore");
            Assert.Equal(0, PlayerPrefs.GetInt("SteamRestore"));
            Assert.False(GlobalOptions.Instance.steamRestore);
            Directory.CreateDirectory(Path.Combine(data, "Steam"));
            File.WriteAllText(Path.Combine(data, "Steam", "userstats.json"), "{\"Achievements\":{\"ACHIEVEMENT_47\":true}}");
            // The stats file is written after start-up, so the Steam layer must reload it before
            // it sees the new achievement.
            Steamworks.SteamUserStats.Reload();

            Play($"click {Audio}/SteamRestore");
            Assert.Equal(1, PlayerPrefs.GetInt("SteamRestore"));
            // The Steam key ACHIEVEMENT_47 corresponds to the id achievement_047.
            Assert.True(AchievementManager.Instance.AchievementsDataList.First(a => a.Id == "achievement_047").Completed);
            Assert.Equal(ZoneStates.Beaten, ZonesManager.Instance.GetZoneStatus(ZoneId.Forest));
            Assert.Equal(ZoneStates.Unlocked, ZonesManager.Instance.GetZoneStatus(ZoneId.Frost));
            Assert.Empty(Engine.Exceptions);
        }

        // ---- Language ----

        // Choosing Spanish turns the shown texts Spanish at once, in the menu and the options; the choice is kept.
        [Fact]
        public void ChoosingALanguageTranslatesTheShownTextsAndIsKept()
        {
            Game.Fresh();
            Boot();
            // English is the language on a fresh start.
            Assert.Equal("New Run", Text("Canvas/MainMenu/NewRun/Text"));

            Play("click Canvas/MainMenu/Language");
            Assert.Equal("Language:", Text("Canvas/Language/Title"));
            Play("click Canvas/Language/Spanish");
            Assert.Equal("Nueva partida", Text("Canvas/MainMenu/NewRun/Text"));
            Assert.Equal("Cerrar", Text("Canvas/Language/Close/Text"));
            Play("click Canvas/Language/Close", "click Canvas/MainMenu/Language");
            // The title is reread after reopening, so this shows that the panel keeps the
            // language.
            Assert.Equal("Idioma:", Text("Canvas/Language/Title"));
            Play("click Canvas/Language/Close", "click Canvas/MainMenu/Options");
            Assert.Equal("Música", Text($"{Audio}/Music/Label"));
            // The frame-rate label is translated too, not only the fixed labels.
            Assert.Equal("Por defecto", Text($"{Audio}/Vsync"));

            Game.Restart();
            Boot();
            Assert.Equal("Nueva partida", Text("Canvas/MainMenu/NewRun/Text"));
            Assert.Empty(Engine.Exceptions);
        }

        // ---- Pause menu ----

        // In a fight, the pause key opens the pause menu and stops time, showing the party (the first hero and the King)
        // with their items; pressed again it closes it and the fight goes on.
        [Fact]
        public void ThePauseKeyStopsTheFightAndShowsTheParty()
        {
            Game.Fresh();
            Boot();
            IntoTheFirstFight();
            Play("key Escape");
            Assert.True(AudioMenuOpener.IsOpen && HelperExtras.GameIsPaused);
            Assert.Equal(0f, Time.timeScale);
            string panel = Commands.Show(Commands.Find("CoreManagers/Options/HeroPanel"));
            Assert.Contains($"Hero0 [{PartyData.Instance.HeroesRework[0].Sprite.name}]", panel);
            // Hero4 is the King's slot; Hero1 to Hero3 stay empty with a single hero.
            Assert.Contains("Hero4 [", panel);
            Assert.DoesNotContain("Hero1", panel);
            float time = Time.time;
            Vector3 king = KingController.Instance.transform.position;
            // With the time scale at 0, move input neither advances Time.time nor moves the King.
            Play("move 1 0", "wait 1", "move 0 0");
            Assert.Equal(time, Time.time);
            Assert.Equal(king, KingController.Instance.transform.position);

            Play("key Escape");
            Assert.False(AudioMenuOpener.IsOpen || HelperExtras.GameIsPaused);
            // Once closed, the options menu is no longer in the shown tree.
            Assert.DoesNotContain("AudioMenu", Commands.Show(Commands.Find("CoreManagers/Options")));
            Play("wait 1");
            // The 0.1 margin leaves room for frame stepping inside the one-second wait.
            Assert.True(Time.time > time + 0.9f);
            Assert.Empty(Engine.Exceptions);
        }

        // The game pauses itself when the Steam overlay opens, and when the window loses focus in a fight while the
        // option is on: not in the menu, nor with the option off.
        [Fact]
        public void TheSteamOverlayAndFocusLossInAFightPauseTheGame()
        {
            Game.Fresh();
            Boot();
            // Losing focus in the menu never pauses.
            Play("focus false", "focus true");
            Assert.False(HelperExtras.GameIsPaused);
            Play("overlay true");
            Assert.True(AudioMenuOpener.IsOpen && HelperExtras.GameIsPaused);
            Play("overlay false");
            // Closing the overlay keeps the game paused; only Resume ends the pause.
            Assert.True(HelperExtras.GameIsPaused);
            Play("click CoreManagers/Options/Buttons/Resume");
            Assert.False(HelperExtras.GameIsPaused);

            IntoTheFirstFight();
            Play("focus false", "focus true");
            Assert.True(AudioMenuOpener.IsOpen && HelperExtras.GameIsPaused);
            // The click turns the on-by-default option off, and Escape closes the menu before the
            // focus is lost again.
            Play("click CoreManagers/Options/AudioMenu/PauseOutFocus", "key Escape", "focus false", "focus true");
            Assert.False(HelperExtras.GameIsPaused);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
