// Build index 2, the main menu (opened by the core scene's intro; GoToMenuButton loads index 2 to come back).
// The main buttons: New Run (ContinueGame.NewGame resets the run; MenuWindow's play button goes to the zone selection),
// Continue (enabled by ContinueDisabler when CanContinueController.CanContinue; restores the run, then the shop),
// the difficulty and run modifiers (DifficultyPanel), the options (OptionInterfaceTrigger opens the core scene's
// options canvas), the language (LanguageManager), the store page (URLOpener) and Quit (EndGameOnTrigger).
// The menu's music plays on its MusicManager. Every label is a phrase in the current language.
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    internal static partial class Scenes
    {
        // The run modifiers of the difficulty panel: the PlayerPrefs key each toggle keeps.
        private static readonly string[] RunModifiers = { "PermaDeath", "CreativeMode", "JustKingRun", "RemoveRollButton", "RollAlwaysCosts1" };

        private static readonly string[] Languages = { "English", "Spanish" };

        [Scene("Menu")]
        private static void Menu()
        {
            Build.Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            AudioSource music = Build.Obj("Music", null, typeof(AudioSource), typeof(Audio.MusicManager)).GetComponent<AudioSource>();
            music.clip = new AudioClip { name = "menuTheme" };
            music.loop = true;
            Canvas canvas = Build.Canvas();
            GameObject main = Build.UI("MainMenu", canvas.transform,
                typeof(CanContinueController), typeof(ContinueGame), typeof(UI.MenuWindow), typeof(URLOpener), typeof(EndGameOnTrigger),
                typeof(OptionInterfaceTrigger));

            Button newRun = MenuButton("NewRun", main.transform, "NewGame", main.GetComponent<ContinueGame>(), nameof(ContinueGame.NewGame));
            newRun.gameObject.AddComponent<SimpleButtonSelector>();
            main.GetComponent<UI.MenuWindow>().Set("playButton", newRun).Set("sceneName", "World");

            Button cont = MenuButton("Continue", main.transform, "Continue", null, null);
            GameObject marker = Build.UI("Selected", cont.transform);
            marker.SetActive(false);
            cont.gameObject.AddComponent<SelectMenuButton>().Set("selectedMarker", marker);
            cont.gameObject.AddComponent<LoadSceneOnTrigger>().Set("sceneTarget", "Shop Rework");
            cont.gameObject.AddComponent<ContinueButtonQuickSelect>();
            var disabler = cont.gameObject.AddComponent<ContinueDisabler>();
            cont.onClick.AddPersistentListener(disabler, nameof(ContinueDisabler.LoadCorrectZone));
            cont.onClick.AddPersistentListener(cont.GetComponent<LoadSceneOnTrigger>(), nameof(LoadSceneOnTrigger.GoToScene));

            DifficultyPanel difficulty = BuildDifficultyPanel(canvas.transform, null);
            MenuButton("Difficulty", main.transform, "Difficulty", difficulty, nameof(DifficultyPanel.Open));
            MenuButton("Options", main.transform, "Options", main.GetComponent<OptionInterfaceTrigger>(), nameof(OptionInterfaceTrigger.Show));
            LanguageManager language = LanguagePanel(canvas.transform);
            MenuButton("Language", main.transform, "Language", language, nameof(LanguageManager.Open));
            MenuButton("Store", main.transform, "Wishlist", main.GetComponent<URLOpener>(), nameof(URLOpener.OpenUrl));
            Button quit = MenuButton("Quit", main.transform, "Quit", main.GetComponent<EndGameOnTrigger>(), nameof(EndGameOnTrigger.EndGame));
            disabler.Set("text", cont.GetComponentInChildren<TMP_Text>())
                .Set("newGameButton", newRun.GetComponent<SimpleButtonSelector>()).Set("finalButton", quit);
            MenuPools(canvas.transform);
        }

        // A main-menu button: its label, the bounce and sound when hovered or selected, and the call its click makes.
        private static Button MenuButton(string name, Transform parent, string phrase, Object target, string method)
        {
            Button button = Build.Button(name, parent, target, method);
            Phrase("Text", button.transform, phrase);
            button.gameObject.AddComponent<BounceOnHover>().Set("hoverSound", new AudioClip { name = "menuHover", length = 0.2f });
            return button;
        }

        // A text that shows a phrase in the current language (Lean's localized text component), the name when it has none.
        internal static TMP_Text Phrase(string name, Transform parent, string phrase)
        {
            TMP_Text text = Build.Text(name, parent, phrase);
            text.gameObject.AddComponent<LeanLocalizedTextMeshProUGUI>().TranslationName = phrase;
            return text;
        }

        // The difficulty panel (switched off until DifficultyPanel.Open): the difficulty as its title, a button a
        // difficulty, a toggle a run modifier, and Close, which keeps the difficulty. The first shop's play button,
        // when given, follows the JustKingRun toggle.
        internal static DifficultyPanel BuildDifficultyPanel(Transform parent, ShopPlayButtonEnabler playButton)
        {
            GameObject go = Build.UI("Difficulty", parent);
            GameObject panel = Build.UI("Panel", go.transform);
            TMP_Text title = Build.Text("Title", panel.transform);
            DifficultyPanel difficulty = go.AddComponent<DifficultyPanel>();
            string[] levels = { "Easy", "Normal", "Hard" };
            for (int i = 0; i < levels.Length; i++)
            {
                Button button = Build.Button(levels[i], panel.transform, difficulty, nameof(DifficultyPanel.SetDifficulty), i);
                Phrase("Text", button.transform, levels[i]);
            }
            var togglers = new System.Collections.Generic.List<DifficultyToggler>();
            foreach (string key in RunModifiers)
            {
                Button button = Build.Button(key, panel.transform, null, null);
                Phrase("Text", button.transform, key);
                Image marker = Build.UI<Image>("Marker", button.transform);
                marker.sprite = new Sprite { name = "check" };
                ToggleController toggle = button.gameObject.AddComponent<ToggleController>().Set("marker", marker);
                DifficultyToggler toggler = button.gameObject.AddComponent<DifficultyToggler>().Set("toggle", toggle).Set("OptionKey", key);
                button.onClick.AddPersistentListener(toggler, nameof(DifficultyToggler.Toggle));
                togglers.Add(toggler);
            }
            Phrase("Text", Build.Button("Close", panel.transform, difficulty, nameof(DifficultyPanel.Close)).transform, "Close");
            panel.SetActive(false);
            return difficulty.Set("panel", panel).Set("title", title).Set("togglers", togglers).Set("shopPlayButton", playButton);
        }

        // The language panel (switched off until LanguageManager.Open): its title, a button a language, and Close.
        private static LanguageManager LanguagePanel(Transform parent)
        {
            GameObject panel = Build.UI("Language", parent, typeof(LanguageChangeWithTrigger));
            TMP_Text title = Build.Text("Title", panel.transform);
            LanguageManager language = panel.AddComponent<LanguageManager>().Set("panel", panel).Set("title", title);
            foreach (string name in Languages)
            {
                Button button = Build.Button(name, panel.transform, panel.GetComponent<LanguageChangeWithTrigger>(), nameof(LanguageChangeWithTrigger.SetLanguage), name);
                Phrase("Text", button.transform, name);
            }
            Phrase("Text", Build.Button("Close", panel.transform, language, nameof(LanguageManager.Close)).transform, "Close");
            panel.SetActive(false);
            return language;
        }
    }
}
