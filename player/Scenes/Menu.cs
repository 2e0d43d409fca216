// Build index 2, the main menu (opened by the core scene's intro; GoToMenuButton loads index 2 to come back).
// The main buttons: New Run (ContinueGame.NewGame resets the run, ReplaceShopGold gives a creative run its gold;
// MenuWindow's play button goes to the zone selection),
// Continue (enabled by ContinueDisabler when CanContinueController.CanContinue; restores the run, then the shop),
// the difficulty and run modifiers (DifficultyPanel), the options (OptionInterfaceTrigger opens the core scene's
// options canvas), the language (LanguageManager), the store page (URLOpener) and Quit (EndGameOnTrigger).
// The menu's music plays on its MusicManager. Every label is a phrase in the current language.
using System.Linq;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    internal static partial class Scenes
    {
        // The run modifiers of the difficulty panel: the PlayerPrefs key each toggle keeps.
        private static readonly string[] RunModifiers = { "PermaDeath", "CreativeMode", "JustKingRun", "RemoveRollButton", "RollAlwaysCosts1", "XmasEvent", "HalloweenEvent" };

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
                typeof(OptionInterfaceTrigger), typeof(ReplaceShopGold));

            Button newRun = MenuButton("NewRun", main.transform, "NewGame", main.GetComponent<ContinueGame>(), nameof(ContinueGame.NewGame));
            newRun.onClick.AddPersistentListener(main.GetComponent<ReplaceShopGold>(), nameof(ReplaceShopGold.SetCreativeMode), 999);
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
            // Keys and controllers go down the column and back up (explicit navigation: ContinueDisabler joins its ends); the
            // selected button shows the controller cursor (SimpleButtonSelector).
            Button[] column = main.GetComponentsInChildren<Button>();
            foreach (Button button in column.Where(b => !b.GetComponent<SimpleButtonSelector>())) button.gameObject.AddComponent<SimpleButtonSelector>();
            for (int i = 0; i < column.Length; i++)
                column[i].navigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit, selectOnUp = i > 0 ? column[i - 1] : null, selectOnDown = i + 1 < column.Length ? column[i + 1] : null,
                };
            disabler.Set("text", cont.GetComponentInChildren<TMP_Text>())
                .Set("newGameButton", newRun.GetComponent<SimpleButtonSelector>()).Set("finalButton", quit);
            MenuPools(canvas.transform);
            MenuExtras(canvas.transform);
        }

        // The menu's decorations (RandomMenuExtras), each shown by the game's state: the crown once the Forest's boss is
        // beaten, the campfire while a run is under way, the act II banner while it is past node 10, the chest once runs
        // start with items, the snowman during the Christmas event, which also snows in the foreground (EventOverlay); the
        // King wears a random party hat (BirthdayHatController).
        private static void MenuExtras(Transform canvas)
        {
            Transform extras = Build.UI("Extras", canvas).transform;
            MenuExtra("Crown", extras).AddComponent<HideIfAchievement>().Set("achievementTarget", "Boss1").Set("stateTarget", false);
            MenuExtra("Campfire", extras).AddComponent<HideIfFirstNode>();
            MenuExtra("Banner", extras).AddComponent<HideBeforeNodeX>().Set("level", 10);
            MenuExtra("Chest", extras).AddComponent<HideIfFirstRun>();
            MenuExtra("Snowman", extras).AddComponent<HideIfPlayerPref>().Set("keyTarget", "XmasEvent").Set("stateTarget", false);
            GameObject hat = MenuExtra("Hat", MenuExtra("King", extras).transform);
            hat.AddComponent<BirthdayHatController>().Set("hats", new[] { "partyHatRed", "partyHatBlue", "partyHatStars" }.Select(h => new Sprite { name = h }).ToList());
            SpriteRenderer foreground = Build.Obj("Foreground", null, typeof(SpriteRenderer), typeof(EventOverlay)).GetComponent<SpriteRenderer>();
            foreground.sprite = new Sprite { name = "menuForeground" };
            foreground.GetComponent<EventOverlay>().foreground = foreground;
        }

        private static GameObject MenuExtra(string name, Transform parent)
        {
            Image image = Build.UI<Image>(name, parent);
            image.sprite = new Sprite { name = char.ToLower(name[0]) + name.Substring(1) };
            return image.gameObject;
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
