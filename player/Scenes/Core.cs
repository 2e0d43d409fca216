// Build index 1, the core scene: the CoreManagers prefab (DontDestroyOnLoad) whose children are the game's
// long-lived managers, each switched off as the prefab holds them until CoreManagers.Awake switches them on, wired
// as the inspector wires them, with the UI they drive (tooltips, options, compendium, achievements, curtain).
// Beside it, the intro: when every saveable manager has registered, its LoadSceneOnTrigger opens the menu.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BRAVETOR.Levels;
using Synergies;
using WickedCustomScripts;

namespace Player
{
    internal static partial class Scenes
    {
        // AchievementManager.KeysToAchievements: the progress key of each achievement, by its index (the order of
        // Resources/Achievements/Data/achievement_NNN); the others have no key in code (hidden, shipped as "SecretNNN").
        private static readonly Dictionary<int, string> AchievementKeys = new Dictionary<int, string>
        {
            { 0, "WinNode01" }, { 1, "LoseNode01" }, { 2, "WinEliteNode" }, { 3, "Level3Hero" }, { 4, "KillsWithKing" },
            { 5, "KillTheShadowKingWithKing" }, { 6, "NoDamage" }, { 7, "NoDamageDelt" }, { 8, "OnlyClericRun" },
            { 9, "PetTheDoggo" }, { 10, "FeedTheMaw" }, { 11, "Sharknado" }, { 12, "Imp1" }, { 13, "Inception" },
            { 14, "Captain1" }, { 15, "Captain2" }, { 16, "Hammer" }, { 17, "Necronomicrown" }, { 18, "RetromationItem" },
            { 19, "Cleric1" }, { 20, "Viking" }, { 21, "FrostWitch" }, { 22, "Sharkmancer" }, { 23, "DeepCultist" },
            { 24, "Huntress" }, { 25, "Druid" }, { 26, "Oni" }, { 27, "Ronin" }, { 28, "Medusa" }, { 29, "Cyclops" },
            { 30, "4frenzy" }, { 31, "4heavenly" }, { 32, "4shadybusiness" }, { 33, "4strategist" }, { 34, "4hothands" },
            { 35, "4protagonist" }, { 36, "4cold" }, { 37, "4deep" }, { 38, "4woodlander" }, { 39, "4yokai" },
            { 40, "4mythic" }, { 41, "PlagueDocPotions" }, { 42, "MaxAres" }, { 43, "MaxZeus" }, { 44, "MaxNoone" },
            { 47, "Boss1" }, { 48, "Boss2" }, { 49, "Boss3" }, { 66, "Boss4" }, { 67, "Boss5" },
            { 84, "Father of Kaiju" }, { 96, "Forgotten Prayers" },
        };

        private const int AchievementCount = 97;

        // The boss achievement of each zone: it unlocks the next zone (ZonesManager.UnlockThroughAchievement reads
        // 047, 048, 049 and 066) and the zone's heroes for every zone (UnlockableHero.AchievementIndex).
        private static readonly Dictionary<ZoneId, int> BossAchievement = new Dictionary<ZoneId, int>
        {
            { ZoneId.Forest, 47 }, { ZoneId.Frost, 48 }, { ZoneId.Deep, 49 }, { ZoneId.Koiland, 66 }, { ZoneId.Dreek, 67 },
        };

        [Scene("Core")]
        private static void Core()
        {
            Content.LoadWorld();
            Transform core = Build.Obj("CoreManagers", null, typeof(CoreManagers)).transform;

            // Save and progress.
            Manager(core, "WickedSaveManager", typeof(WickedSaveManager));
            Manager(core, "SaveVersion", typeof(SaveVersion));
            Manager(core, "FunStuff", typeof(FunStuffProgression));
            Manager(core, "ColorManager", typeof(ColorManager)).GetComponent<ColorManager>()
                .Set("key", ColorKeys().Select(c => c.key).ToList()).Set("color", ColorKeys().Select(c => c.color).ToList());
            Manager(core, "LeanLocalization", typeof(LeanLocalizationGlobal));
            Manager(core, "GlobalOptions", typeof(GlobalOptions)).GetComponent<GlobalOptions>().Set("damageNumbers", true);
            Zones(core);
            Heroes(core);
            Items(core);
            PauseMenu pause = Manager(core, "PauseMenu", typeof(PauseMenu)).GetComponent<PauseMenu>();
            Achievements(core, pause);
            Manager(core, "ProgressManager", typeof(ProgressManager));
            Manager(core, "DreekProgressController", typeof(DreekProgressController)).GetComponent<DreekProgressController>()
                .Set("redSkills", Content.RedBlesses).Set("blueSkills", Content.BlueBlesses);

            // Run state.
            Manager(core, "ShopData", typeof(ShopData)).GetComponent<ShopData>()
                .Set("buy", new[] { Clip("buy1"), Clip("buy2") }).Set("buyBig", Clip("buyBig"));
            GameObject party = Manager(core, "PartyData", typeof(PartyData), typeof(BagData));
            party.GetComponent<PartyData>().Set("kingPrefab", Content.King)
                .Set("HeroHolder", Build.Obj("Heroes", party.transform).transform)
                .Set("ItemHolder", Build.Obj("HeroItems", party.transform).transform);
            party.GetComponent<BagData>().Set("ItemHolder", Build.Obj("BagItems", party.transform).transform)
                .Set("debugGiveItem", Content.Items.First(i => i.IsDecoration));
            Manager(core, "SynergyManager", typeof(SynergyManager)).GetComponent<SynergyManager>()
                .Set("synergies", Content.Synergies.ToArray());
            Manager(core, "InteractionNodeData", typeof(InteractionNodeData)).GetComponent<InteractionNodeData>()
                .Set("eventOverlaysActive", true).Set("eventOverlaySprite", Engine.MakeAsset(Build.Obj("Snow", null, typeof(ParticleSystem))));
            Manager(core, "MapProgress", typeof(MapProgress)).GetComponent<MapProgress>().Set("interactionSceneName", "Interaction");
            Manager(core, "CombatManager", typeof(CombatManager)).GetComponent<CombatManager>()
                .Set("heroThemedLevels", Content.EliteHeroes);
            Manager(core, "DifficultyManager", typeof(DifficultyManager)).GetComponent<DifficultyManager>().Set("Difficulty", 1);
            GoldRewards(core);

            // Infrastructure and the UI the managers drive.
            Curtain(core);
            Manager(core, "InputManager", typeof(InputManager)).GetComponent<InputManager>()
                .Set("instanceControllerSprites", Enumerable.Range(0, 11).Select(i => Blank("controller" + i)).ToList());
            ControllerCursor(core);
            Tooltips(core);
            Options(core, pause);
            Compendium(core, pause);
            Manager(core, "WickedAudio", typeof(WickedAudio)).GetComponent<WickedAudio>()
                .Set("audioKeyClips", new List<WickedAudioAux> { new WickedAudioAux { key = "consume", clips = new List<AudioClip> { Clip("consume") } } });
            // The debug helpers, whose code reaches only these managers: called on their objects by a caller (the start's `menu`).
            Manager(core, "Cheats", typeof(Cheat));
            Manager(core, "UnlockAllHelper", typeof(UnlockAllHelper));


            var intro = Build.Obj("Intro", null, typeof(LoadSceneOnTrigger), typeof(IntroAnimation));
            intro.GetComponent<LoadSceneOnTrigger>().Set("sceneTarget", BuildOrder[2]);
            intro.GetComponent<IntroAnimation>().Set("onEnd", intro.GetComponent<LoadSceneOnTrigger>());
        }

        // A manager as the prefab holds it: switched off until CoreManagers.Awake switches its children on.
        private static GameObject Manager(Transform core, string name, params Type[] components)
        {
            GameObject go = Build.Obj(name, core, components);
            go.SetActive(false);
            return go;
        }

        private static Sprite Blank(string name) => new Sprite { name = name };

        private static AudioClip Clip(string name) => new AudioClip { name = name };

        // ColorManager's keys: the rarities, the stats, then each synergy in its own colour.
        private static readonly (string key, Color color)[] Colors =
        {
            ("common", new Color(0.85f, 0.85f, 0.85f)), ("rare", new Color(0.3f, 0.6f, 1f)), ("epic", new Color(0.7f, 0.35f, 0.95f)),
            ("legendary", new Color(1f, 0.6f, 0.1f)), ("unique", new Color(0.95f, 0.25f, 0.3f)), ("consumable", new Color(0.4f, 0.85f, 0.4f)),
            ("gold", new Color(1f, 0.84f, 0f)), ("hp", new Color(0.9f, 0.2f, 0.2f)), ("armor", new Color(0.6f, 0.6f, 0.65f)),
            ("ad", new Color(1f, 0.5f, 0.2f)), ("ap", new Color(0.5f, 0.4f, 1f)), ("cdr", new Color(1f, 0.9f, 0.3f)),
            ("mSpeed", new Color(0.3f, 0.9f, 0.9f)), ("heal", new Color(0.3f, 0.9f, 0.4f)), ("dmg", new Color(0.95f, 0.3f, 0.25f)),
            ("easy", new Color(0.4f, 0.85f, 0.4f)), ("normal", new Color(1f, 0.84f, 0f)), ("hard", new Color(0.95f, 0.25f, 0.3f)),
            ("transparent", Color.clear),
        };

        private static List<(string key, Color color)> ColorKeys()
            => Colors.Concat(Content.Synergies.Select(s => (s.Name.Replace(" ", "").ToLower(), s.Color))).ToList();

        private static void Zones(Transform core)
        {
            Manager(core, "ZonesManager", typeof(ZonesManager)).GetComponent<ZonesManager>()
                .Set("zones", Content.Zones)
                .Set("LastZone", Content.Zones.Last())
                .Set("EventZone", Content.Zone(ZoneId.Koiland));
        }

        // The shop's default heroes have no zone; a zone's heroes unlock while playing that zone, for good once its
        // boss is beaten, and its third hero only then. The hero pool keeps at least 4 heroes (of the 6 defaults here).
        private static void Heroes(Transform core)
        {
            List<HeroDataRework> defaults = Content.Heroes.Where(h => h != Content.King && h.Zone == ZoneId.Noone).ToList();
            var unlockable = new List<UnlockableHero>();
            foreach (IGrouping<ZoneId, HeroDataRework> zone in Content.Heroes.Where(h => h != Content.King && h.Zone != ZoneId.Noone).GroupBy(h => h.Zone))
                unlockable.AddRange(zone.Select((h, i) => new UnlockableHero
                {
                    Hero = h, ZoneTarget = zone.Key, AchievementIndex = BossAchievement[zone.Key], IsThirdHero = i >= 2,
                }));
            Manager(core, "HeroDataManager", typeof(HeroDataManager)).GetComponent<HeroDataManager>()
                .Set("allHeroPool", Content.Heroes.ToList())
                .Set("heroes", defaults.ToList())
                .Set("defaultHeroes", defaults)
                .Set("unlockableHeroes", unlockable)
                .Set("minimumHeroesInThePool", 4);
        }

        private static void Items(Transform core)
        {
            string[] rarities = { "none", "common", "rare", "epic", "legendary", "unique", "consumable" };
            Manager(core, "ItemManager", typeof(ItemManager)).GetComponent<ItemManager>()
                .Set("itemList", Content.Items.ToList())
                .Set("itemListMerchant", Content.Items.Where(i => !i.IsConsumable && !i.IsDecoration && !i.Locked).ToList())
                .Set("itemListEventPoolIndex", Enumerable.Range(0, Content.Items.Count).ToList())
                .Set("rarityBorders", rarities.Select(r => Blank("border_" + r)).ToArray())
                .Set("rarityColor", rarities.Select(r => r == "none" ? Color.white : Colors.First(c => c.key == r).color).ToArray());
        }

        // The achievements' data objects are made at run time under the manager; it holds the popup prefab, where the
        // popups appear, and the list of achievements (a canvas switched off until AchievementManager.Show).
        private static void Achievements(Transform core, PauseMenu pause)
        {
            GameObject go = Manager(core, "AchievementManager", typeof(AchievementManager));
            Transform spawn = Build.UI("NotificationSpawn", go.transform).transform;

            GameObject list = Build.UI("AchievementList", go.transform, typeof(Canvas));
            TMP_Text title = Build.Text("Title", list.transform);
            ScrollRect scroll = Scroll(list.transform, out RectTransform content);
            Button back = Build.Button("Continue", list.transform, pause, nameof(PauseMenu.ClosedAchievementScreen));
            list.SetActive(false);
            content.gameObject.AddComponent<AchievementList>().Set("scrollRect", scroll).Set("continueButton", back)
                .Set("achievementCell", AchievementCell()).Set("canvas", list.GetComponent<Canvas>()).Set("title", title);

            go.GetComponent<AchievementManager>()
                .Set("KeysToAchievements", Enumerable.Range(0, AchievementCount).Select(i => AchievementKeys.TryGetValue(i, out string k) ? k : null).ToList())
                .Set("prefabNotification", AchievementNotification())
                .Set("achievementSpawn", spawn)
                .Set("achievementList", list);
        }

        private static ScrollRect Scroll(Transform parent, out RectTransform content)
        {
            ScrollRect scroll = Build.UI<ScrollRect>("Scroll", parent);
            RectTransform viewport = Build.UI("Viewport", scroll.transform).GetComponent<RectTransform>();
            content = Build.UI("Content", viewport).GetComponent<RectTransform>();
            scroll.content = content;
            scroll.viewport = viewport;
            return scroll;
        }

        private static GameObject AchievementCell()
        {
            GameObject cell = Engine.MakeAsset(Build.UI("AchievementCell", null, typeof(Button), typeof(AchievementCell), typeof(ScrollButtonSelector)));
            cell.GetComponent<AchievementCell>()
                .Set("background", Build.UI<Image>("Background", cell.transform))
                .Set("icon", Build.UI<Image>("Icon", cell.transform))
                .Set("achievementName", Build.Text("Name", cell.transform))
                .Set("achievementDescription", Build.Text("Description", cell.transform))
                .Set("progress", Build.Text("Progress", cell.transform))
                .Set("complete", Build.UI<Image>("Complete", cell.transform))
                .Set("crown", Blank("crown")).Set("onCompleteBackground", Blank("achievementComplete")).Set("hiddenSprite", Blank("achievementHidden"));
            return cell;
        }

        private static GameObject AchievementNotification()
        {
            GameObject popup = Engine.MakeAsset(Build.UI("AchievementNotification", null, typeof(Canvas), typeof(AchievementNotification)));
            // A click on the popup dismisses it early.
            Transform panel = Build.Button("Panel", popup.transform, popup.GetComponent<AchievementNotification>(),
                nameof(global::AchievementNotification.TryDismiss)).transform;
            popup.GetComponent<AchievementNotification>()
                .Set("canvas", popup.GetComponent<Canvas>())
                .Set("iconL", Build.UI<Image>("IconL", panel)).Set("iconR", Build.UI<Image>("IconR", panel))
                .Set("title", Build.Text("Title", panel)).Set("subTitle", Build.Text("SubTitle", panel))
                .Set("sfx", Clip("achievement"));
            return popup;
        }

        private static void GoldRewards(Transform core)
        {
            (CombatDifficulties difficulty, int gold)[] rewards =
            {
                (CombatDifficulties.Normal1, 3), (CombatDifficulties.Normal2, 3), (CombatDifficulties.Normal3, 4),
                (CombatDifficulties.Normal4, 4), (CombatDifficulties.Normal5, 5), (CombatDifficulties.Normal6, 5),
                (CombatDifficulties.Normal7, 6), (CombatDifficulties.Elite, 6), (CombatDifficulties.Elite2, 7),
                (CombatDifficulties.Elite3, 8), (CombatDifficulties.Boss, 10), (CombatDifficulties.Event, 4),
                (CombatDifficulties.Event2, 5),
            };
            Manager(core, "GoldPerCombatLayer", typeof(GoldPerCombatLayer)).GetComponent<GoldPerCombatLayer>()
                .Set("difficultyArray", rewards.Select(r => r.difficulty).ToList())
                .Set("goldRewards", rewards.Select(r => r.gold).ToList());
        }

        // The curtain that closes before and opens after each scene change.
        private static void Curtain(Transform core)
        {
            GameObject go = Manager(core, "LevelLoader", typeof(LevelLoader));
            GameObject curtain = Build.UI("Transition", go.transform, typeof(Canvas), typeof(Animator));
            Build.UI<Image>("Curtain", curtain.transform).sprite = Blank("curtain");
            go.GetComponent<LevelLoader>().Set("transition", curtain.GetComponent<Animator>());
        }

        // The controller cursor that marks the selected object when the mouse is not in use, with its option list.
        private static void ControllerCursor(Transform core)
        {
            GameObject cursor = Engine.MakeAsset(Build.UI("Cursor", null, typeof(CursorController)));
            Build.UI<Image>("Pointer", cursor.transform).sprite = Blank("cursor");
            Transform options = Build.UI("Options", cursor.transform).transform;
            // An option entry is a prefab of its own: CursorController clones it and reads its (active) icon and text.
            GameObject option = Engine.MakeAsset(Build.UI("Option", null));
            Build.UI<Image>("Icon", option.transform);
            Build.Text("Text", option.transform);
            cursor.GetComponent<CursorController>().Set("optionEntryRef", option).Set("optionEntryParent", options);
            Manager(core, "ControllerCursorSelector", typeof(ControllerCursorSelector)).GetComponent<ControllerCursorSelector>()
                .Set("pointerRef", cursor.GetComponent<CursorController>());
        }

        // The tooltip canvas (a moving container with the list of columns) and the column and cell prefabs.
        private static void Tooltips(Transform core)
        {
            GameObject go = Manager(core, "TooltipManager", typeof(TooltipManager), typeof(TooltipTextFormatting));
            go.GetComponent<TooltipTextFormatting>().Set("colorHighlight", new Color(1f, 0.84f, 0f))
                .Set("colorInfo", new Color(0.5f, 0.8f, 1f)).Set("colorFaded", new Color(0.6f, 0.6f, 0.6f));
            Canvas canvas = Build.UI<Canvas>("TooltipCanvas", go.transform);
            GameObject move = Build.UI("Move", canvas.transform);
            GameObject list = Build.UI("List", move.transform, typeof(CanvasGroup));
            list.GetComponent<CanvasGroup>().alpha = 0f;

            GameObject stat = Engine.MakeAsset(Build.Text("Stat", null).gameObject);
            GameObject column = Engine.MakeAsset(Build.UI("TooltipColumn", null, typeof(TooltipColumnController)));
            go.GetComponent<TooltipManager>()
                .Set("listBase", list).Set("moveContainer", move).Set("canvas", canvas)
                .Set("formatter", go.GetComponent<TooltipTextFormatting>())
                .Set("listContainerPrefab", column.GetComponent<TooltipColumnController>())
                .Set("tooltipPresetBase", TooltipCell<TooltipCell>("TooltipBasic", stat))
                .Set("tooltipPresetHero", TooltipCell<TooltipCellHero>("TooltipHero", stat))
                .Set("tooltipPresetSkill", TooltipCell<TooltipCell>("TooltipSkill", stat))
                .Set("tooltipPresetSkillLocked", TooltipCell<TooltipCell>("TooltipSkillLocked", stat))
                .Set("tooltipPresetBuff", TooltipCell<TooltipCell>("TooltipBuff", stat))
                .Set("tooltipPresetItem", TooltipCell<TooltipCellHero>("TooltipItem", stat))
                .Set("tooltipPresetPet", TooltipCell<TooltipCellHero>("TooltipPet", stat));
        }

        // A tooltip cell: title, synergy line, description and small print; hero-like cells list stats too.
        private static GameObject TooltipCell<T>(string name, GameObject stat) where T : TooltipCell
        {
            GameObject cell = Engine.MakeAsset(Build.UI(name, null, typeof(T)));
            T c = cell.GetComponent<T>();
            c.Set("title", Build.Text("Title", cell.transform)).Set("synergy", Build.Text("Synergy", cell.transform))
                .Set("description", Build.Text("Description", cell.transform)).Set("small", Build.Text("Small", cell.transform))
                .Set("statPrefab", stat);
            if (c is TooltipCellHero) c.Set("statusList", Build.UI("Stats", cell.transform));
            return cell;
        }

        // The options and pause canvas (AudioMenuOpener, with the screen and vsync options on it, and the saved volumes)
        // and its four panels, switched off until AudioMenuOpener.Open; the input scheme manager shows its choice in the
        // input panel.
        private static void Options(Transform core, PauseMenu pause)
        {
            GameObject go = Manager(core, "Options", typeof(Canvas), typeof(AudioMenuOpener), typeof(ScreenResolution), typeof(VsyncFpsType),
                typeof(AudioVolumes));
            GameObject audio = Build.UI("AudioMenu", go.transform);
            GameObject input = Build.UI("InputMenu", go.transform);
            GameObject buttons = Build.UI("Buttons", go.transform);
            GameObject heroes = Build.UI("HeroPanel", go.transform);
            go.GetComponent<ScreenResolution>().Set("display", Build.Text("Resolution", audio.transform));
            go.GetComponent<VsyncFpsType>().Set("display", Build.Text("Vsync", audio.transform));
            TMP_Text inputType = Build.Text("InputType", input.transform);
            inputType.gameObject.AddComponent<Button>();
            OptionsPanel(go, audio.transform);
            PauseButtons(pause, buttons.transform);
            PauseHeroes(heroes);
            foreach (GameObject panel in new[] { audio, input, buttons, heroes }) panel.SetActive(false);
            go.GetComponent<AudioMenuOpener>().Set("audioMenu", audio).Set("inputMenu", input).Set("buttonsPanel", buttons)
                .Set("heroPanel", heroes)
                .Set("sounds", Enum.GetValues(typeof(Data.SoundType)).Cast<Data.SoundType>()
                    .Select(t => new ELNEDOR.SFXData { name = t.ToString(), Type = t, AudioClips = new[] { Clip(t.ToString()) } }).ToArray());
            InputTypeManager inputTypes = Manager(core, "InputTypeManager", typeof(InputTypeManager)).GetComponent<InputTypeManager>().Set("inputDisplay", inputType);
            // The input scheme's row: its arrows, or left and right while the row is selected (ButtonOptionSelector).
            inputType.gameObject.AddComponent<ButtonOptionSelector>()
                .Set("leftButton", LabelButton("InputPrev", input.transform, "<", inputTypes, nameof(InputTypeManager.PrevInput)))
                .Set("rightButton", LabelButton("InputNext", input.transform, ">", inputTypes, nameof(InputTypeManager.NextInput)));
        }

        // The options: vsync choice, the four volume sliders and the comfort toggles.
        private static void OptionsPanel(GameObject options, Transform audio)
        {
            VsyncFpsType vsync = options.GetComponent<VsyncFpsType>();
            LabelButton("VsyncPrev", audio, "<", vsync, nameof(VsyncFpsType.PrevVsyncOption));
            LabelButton("VsyncNext", audio, ">", vsync, nameof(VsyncFpsType.NextVsyncOption));
            audio.gameObject.AddComponent<AudioPanelUI>()
                .Set("musicSlider", VolumeSlider("Music", audio, "MusicVolume")).Set("effectSlider", VolumeSlider("Effects", audio, "EffectVolume"))
                .Set("shopSlider", VolumeSlider("Shop", audio, "ShopVolume")).Set("bardSlider", VolumeSlider("Bard", audio, "BardVolume"));

            Button tooltipSize = LabelButton("TooltipSize", audio, "TooltipSizeExtra", null, null);
            GameObject marker = Build.UI<Image>("Marker", tooltipSize.transform).gameObject;
            marker.GetComponent<Image>().sprite = Blank("check");
            tooltipSize.onClick.AddPersistentListener(tooltipSize.gameObject.AddComponent<TooltipSizeExtra>().Set("marker", marker), nameof(TooltipSizeExtra.Toggle));
            OptionToggle<PositivityMode>("PauseOutFocus", audio, nameof(PositivityMode.Toggle));
            OptionToggle<RestoreSteamAchievementsMenuToogle>("SteamRestore", audio, nameof(RestoreSteamAchievementsMenuToogle.Toggle));
        }

        // A button with a label in the current language, calling the method on the target when clicked.
        private static Button LabelButton(string name, Transform parent, string phrase, UnityEngine.Object target, string method)
        {
            Button button = Build.Button(name, parent, target, method);
            Phrase("Text", button.transform, phrase);
            return button;
        }

        private static Slider VolumeSlider(string name, Transform parent, string phrase)
        {
            Slider slider = Build.UI<Slider>(name, parent);
            slider.gameObject.AddComponent<SliderSelector>().Set("slider", slider);
            Phrase("Label", slider.transform, phrase);
            return slider;
        }

        // A toggle option: a button whose click flips the option, with the ToggleController that marks it on; on until
        // the player turns it off, as GlobalOptions and the readers of its PlayerPrefs key have it.
        private static void OptionToggle<T>(string name, Transform parent, string method) where T : MonoBehaviour
        {
            Button button = LabelButton(name, parent, name, null, null);
            Image marker = Build.UI<Image>("Marker", button.transform);
            marker.sprite = Blank("check");
            ToggleController toggle = button.gameObject.AddComponent<ToggleController>().Set("marker", marker);
            button.onClick.AddPersistentListener(button.gameObject.AddComponent<T>().Set("toggle", toggle).Set("state", true), method);
        }

        // The pause panel's buttons: back to the game, save, and save and go back to the menu (build index 2).
        private static void PauseButtons(PauseMenu pause, Transform buttons)
        {
            LabelButton("Resume", buttons, "Resume", pause, nameof(PauseMenu.ClosedMenuScreen));
            Button save = LabelButton("Save", buttons, "Save", null, null);
            save.onClick.AddPersistentListener(save.gameObject.AddComponent<JustSaveButton>(), nameof(JustSaveButton.Save));
            Button menu = LabelButton("Menu", buttons, "SaveAndMenu", null, null);
            menu.onClick.AddPersistentListener(menu.gameObject.AddComponent<JustSaveButton>(), nameof(JustSaveButton.Save));
            menu.onClick.AddPersistentListener(pause, nameof(PauseMenu.ClosedMenuScreen));
            menu.onClick.AddPersistentListener(menu.gameObject.AddComponent<GoToMenuButton>(), nameof(GoToMenuButton.GoToMenu));
        }

        // The party in the pause menu: the four heroes' portraits with their three item slots, then the King.
        private static void PauseHeroes(GameObject panel)
        {
            var heroes = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                GameObject hero = Build.UI("Hero" + i, panel.transform, typeof(Image), typeof(SimpleTooltipTriggerHeroRuntime));
                hero.GetComponent<SimpleTooltipTriggerHeroRuntime>().Set("index", i);
                Transform items = Build.UI("Items", hero.transform).transform;
                for (int n = 0; n < 3; n++)
                {
                    GameObject item = Build.UI("Item" + n, items, typeof(EndCombatHudHeroItem));
                    item.GetComponent<EndCombatHudHeroItem>().Set("itemImageBg", Build.UI<Image>("Background", item.transform))
                        .Set("itemImage", Build.UI<Image>("Icon", item.transform)).Set("refine", Build.Text("Refine", item.transform))
                        .Set("defaultItemSprite", Blank("itemSlotLocked")).Set("index", n);
                }
                heroes.Add(hero);
            }
            panel.AddComponent<PauseMenuHeroPanel>().Set("heroList", heroes);
        }

        // The item compendium: a canvas switched off until CompendiumController.Show, with a grid of item cells.
        private static void Compendium(Transform core, PauseMenu pause)
        {
            GameObject go = Manager(core, "CompendiumController", typeof(CompendiumController));
            GameObject canvas = Build.UI("Compendium", go.transform, typeof(Canvas));
            ScrollRect scroll = Scroll(canvas.transform, out RectTransform items);
            items.gameObject.AddComponent<GridLayoutGroup>();
            Button back = Build.Button("Continue", canvas.transform, pause, nameof(PauseMenu.ClosedCompendiumScreen));
            canvas.SetActive(false);

            GameObject cell = Engine.MakeAsset(Build.UI("CompendiumCell", null, typeof(Button), typeof(CompendiumCell), typeof(ScrollButtonSelector)));
            cell.GetComponent<CompendiumCell>()
                .Set("bg", Build.UI<Image>("Background", cell.transform)).Set("icon", Build.UI<Image>("Icon", cell.transform))
                .Set("selectedPointer", Build.UI<Image>("Pointer", cell.transform)).Set("selectedButton", Build.UI<Image>("Select", cell.transform))
                .Set("lockedSprite", Blank("itemLocked")).Set("lockedBg", Blank("itemLockedBg")).Set("hiddenColor", new Color(1f, 1f, 1f, 0f));
            go.GetComponent<CompendiumController>().Set("continueButton", back).Set("scrollRect", scroll)
                .Set("itemPanel", items.gameObject).Set("itemBasePrefab", cell).Set("canvas", canvas);
        }
    }

    // Stands in for the core scene's intro animation: in Unity, an animation event at its end fires the
    // LoadSceneOnTrigger that opens the menu (nothing in src loads build index 2 from here). It fires once every
    // saveable manager has registered with the save manager (1 to 3 frames after Start), since the menu reads their
    // loaded state as it wakes: CanContinueController.Awake reads SaveVersion.Instance and the loaded map layer.
    internal sealed class IntroAnimation : MonoBehaviour
    {
        [SerializeField] private LoadSceneOnTrigger onEnd;

        private IEnumerator Start()
        {
            while (!Loaded()) yield return null;
            onEnd.GoToScene();
        }

        private static bool Loaded()
        {
            if (!SaveVersion.Instance || !WickedSaveManager.Instance) return false;
            var registered = (List<IWickedSaveable>)WickedSaveManager.Instance.Get("saveables");
            return FindObjectsOfType<MonoBehaviour>().OfType<IWickedSaveable>().All(registered.Contains);
        }
    }
}
