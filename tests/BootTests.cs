/*
 * Boots a fresh game and, after 120 frames, checks the Menu scene, its three buttons, every core
 * manager singleton and the five zones; then it clicks New Run, the Forest zone and Play, and
 * checks each scene reached and that the engine logged no exception.
 */
using BRAVETOR.Levels;
using Player;
using Synergies;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        // The splash hands over to the core managers, which hand over to the menu once loaded; a new run
        // from the menu goes to the first shop.
        [Fact]
        public void BootReachesTheMenuWithTheCoreManagersAndANewRunGoesThroughTheZonesToTheFirstShop()
        {
            Game.Fresh();
            Program.Boot();
            Frames.Run(120);

            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.NotNull(Commands.Find("Canvas/MainMenu/NewRun").GetComponent<Button>());
            Assert.False(Commands.Find("Canvas/MainMenu/Continue").GetComponent<Button>().interactable);
            Assert.NotNull(Commands.Find("Canvas/MainMenu/Quit").GetComponent<Button>());
            // Each Instance is tested through UnityEngine.Object's bool conversion, so a manager
            // that is null or destroyed fails the whole chain, and the failure does not say which
            // one.
            Assert.True(WickedSaveManager.Instance && ZonesManager.Instance && HeroDataManager.Instance && ItemManager.Instance
                && AchievementManager.Instance && ProgressManager.Instance && ShopData.Instance && PartyData.Instance
                && BagData.Instance && SynergyManager.Instance && InteractionNodeData.Instance && CombatManager.Instance
                && DifficultyManager.Instance && GoldPerCombatLayer.Instance && LevelLoader.Instance && InputManager.Instance
                && InputTypeManager.Instance && TooltipManager.Instance && AudioMenuOpener.Instance && PauseMenu.Instance
                && CompendiumController.Instance && ColorManager.Instance && LeanLocalizationGlobal.Instance
                && WickedAudio.Instance && VsyncFpsType.Instance && MapProgress.Instance && SaveVersion.Instance);
            Assert.Equal(5, ZonesManager.Instance.ZonesData.Count);
            Assert.Equal(ZoneStates.Unlocked, ZonesManager.Instance.ZonesData[0].Status);

            Commands.Execute("click Canvas/MainMenu/NewRun");
            // The 30 frames give the scene load time to finish before the active scene's name is
            // read.
            Frames.Run(30);
            Assert.Equal("World", SceneManager.GetActiveScene().name);
            Commands.Execute("click Canvas/World/Zones/Forest");
            Commands.Execute("click Canvas/World/Play");
            Frames.Run(30);

            Assert.Equal("Shop Rework First", SceneManager.GetActiveScene().name);
            // Any exception the engine recorded during the boot and the clicks fails the test
            // here, even if every assertion above passed.
            Assert.Empty(Engine.Exceptions);
        }
    }
}
