// Build index 2, the main menu (opened by the core scene's intro; GoToMenuButton loads index 2 to come back).
// The main buttons: New Run (ContinueGame.NewGame resets the run; MenuWindow's play button goes to the first shop),
// Continue (enabled by ContinueDisabler when CanContinueController.CanContinue; restores the run, then the shop),
// the store page (URLOpener) and Quit (EndGameOnTrigger).
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    internal static partial class Scenes
    {
        [Scene("Menu")]
        private static void Menu()
        {
            Build.Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            Canvas canvas = Build.Canvas();
            GameObject main = Build.UI("MainMenu", canvas.transform,
                typeof(CanContinueController), typeof(ContinueGame), typeof(UI.MenuWindow), typeof(URLOpener), typeof(EndGameOnTrigger));

            Button newRun = MenuButton("NewRun", main.transform, "New Run", main.GetComponent<ContinueGame>(), nameof(ContinueGame.NewGame));
            newRun.gameObject.AddComponent<SimpleButtonSelector>();
            main.GetComponent<UI.MenuWindow>().Set("playButton", newRun).Set("sceneName", "Shop Rework First");

            Button cont = MenuButton("Continue", main.transform, "Continue", null, null);
            GameObject marker = Build.UI("Selected", cont.transform);
            marker.SetActive(false);
            cont.gameObject.AddComponent<SelectMenuButton>().Set("selectedMarker", marker);
            cont.gameObject.AddComponent<LoadSceneOnTrigger>().Set("sceneTarget", "Shop Rework");
            cont.gameObject.AddComponent<ContinueButtonQuickSelect>();
            var disabler = cont.gameObject.AddComponent<ContinueDisabler>();
            cont.onClick.AddPersistentListener(disabler, nameof(ContinueDisabler.LoadCorrectZone));
            cont.onClick.AddPersistentListener(cont.GetComponent<LoadSceneOnTrigger>(), nameof(LoadSceneOnTrigger.GoToScene));

            MenuButton("Store", main.transform, "Wishlist on Steam", main.GetComponent<URLOpener>(), nameof(URLOpener.OpenUrl));
            Button quit = MenuButton("Quit", main.transform, "Quit", main.GetComponent<EndGameOnTrigger>(), nameof(EndGameOnTrigger.EndGame));
            disabler.Set("text", cont.GetComponentInChildren<TMPro.TMP_Text>())
                .Set("newGameButton", newRun.GetComponent<SimpleButtonSelector>()).Set("finalButton", quit);
            MenuPools(canvas.transform);
            MenuWorld(canvas.transform);
        }

        // A main-menu button: its label, the bounce when hovered or selected, and the call its click makes.
        private static Button MenuButton(string name, Transform parent, string label, Object target, string method)
        {
            Button button = Build.Button(name, parent, target, method);
            Build.Text("Text", button.transform, label);
            button.gameObject.AddComponent<BounceOnHover>();
            return button;
        }
    }
}
