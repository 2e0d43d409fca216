// The combat scene (ZoneData.CombatSceneName, "Combat"), entered from a map node once CombatManager has loaded the
// node's waves: the spawner with the stage's enemy stats, the party spawned around the King, the managers the units
// reach while they fight (deaths, damage numbers, the MVP's token, the end-of-run display, the gods' skills), and the
// HUD: the stage's wave counter, the level on the map (LevelIndicator), the synergies, the movement hint. The end
// screen is the prefab EndGameDisplay and CombatSpawner instantiate; its Continue leaves the fight as it ended
// (EndCombatHudController.Continue).
// Also "VictoryScreen", where a run ends (a boss beaten, or lost): UglyGameReset, and back to the menu.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using FM.FloatingText;
using UI;

namespace Player
{
    internal static partial class Scenes
    {
        // WaveCounter.difficultyKey: the phrases of a normal, elite, boss and event fight.
        private static readonly string[] FightKinds = { "CombatNode", "EliteNode", "BossNode", "EventNode" };

        [Scene("Combat")]
        private static void Combat()
        {
            Build.Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            Transform root = Build.Obj("Combat").transform;
            Canvas hud = Build.Canvas("HUD");

            StageDisplay stage = StageHud(hud.transform);
            TMPro.TMP_Text level = Build.Text("Level", hud.transform);
            level.gameObject.AddComponent<LevelIndicator>().Set("textBox", level);
            GameObject spawner = Build.Obj("CombatSpawner", root, typeof(CombatSpawner));
            spawner.GetComponent<CombatSpawner>().Set("alertDuration", 1f).Set("spawnColor", new Color(1f, 0.3f, 0.3f, 0.6f))
                .Set("spawnFX", SpawnMark()).Set("spawnSFX", Clip("spawn")).Set("stageDisplay", stage)
                .Set("attributeControllerNana", StageStats(spawner.transform, "NanaStats"))
                .Set("attributeControllerHero", StageStats(spawner.transform, "HeroStats", ("hp", 5, 0)))
                .Set("attributeControllerMiniboss", StageStats(spawner.transform, "MinibossStats", ("hp", 20, 0), ("dmg", 1, 0)));

            Build.Obj("Party", root, typeof(PartyController));
            Build.Obj("DeathTriggerManager", root, typeof(DeathTriggerManager));
            Build.Obj("FloatingTexts", root, typeof(FMFloatingTextSpawner));
            GameObject end = Build.Obj("EndCombat", root, typeof(EndGameDisplay), typeof(EndCombatToken));
            end.GetComponent<EndGameDisplay>().Set("endLevelScreen", EndLevelScreen());
            GameObject gods = Build.Obj("MythicSkills", root, typeof(MythicSkillsSpawner));
            gods.GetComponent<MythicSkillsSpawner>().Set("godSkills", GodSkills(gods.transform));

            Build.Add<SpriteRenderer>("TutorialInput", root).gameObject.AddComponent<TutorialInput>().GetComponent<SpriteRenderer>().sprite = Blank("tutorialMove");
            SynergyHud(hud.transform);
            CombatBoss(root);
        }

        // An AttributeController the spawner hands to the units it spawns (SynergyItemGetter, LoopAttributeScaler).
        private static AttributeController StageStats(Transform parent, string name, params (string key, float flat, float mult)[] stats)
            => Build.Add<AttributeController>(name, parent)
                .Set("startingKeyValues", stats.Select(s => new AttKeyValue(s.key, new AttributeValue(s.flat, s.mult))).ToList());

        // The mark that shows where an enemy is about to appear; it fades once the enemy stands there.
        private static FadeAndDie SpawnMark()
        {
            GameObject mark = Engine.MakeAsset(Build.Obj("SpawnMark", null, typeof(SpriteRenderer), typeof(FadeAndDie)));
            mark.GetComponent<SpriteRenderer>().sprite = Blank("spawnMark");
            return mark.GetComponent<FadeAndDie>().Set("rendererFade", mark.GetComponent<SpriteRenderer>()).Set("holdTime", 0.2f).Set("dieTime", 0.6f);
        }

        // The wave counter: one node a wave, lit for the waves reached, in the colour of the fight's kind.
        private static StageDisplay StageHud(Transform hud)
        {
            GameObject go = Build.UI("Stage", hud, typeof(StageDisplay), typeof(WaveCounter));
            Image node = Build.UI<Image>("Node", go.transform);
            node.gameObject.SetActive(false);
            go.GetComponent<WaveCounter>().Set("nodePrefab", node).Set("nodeParent", Build.UI("Waves", go.transform).transform)
                .Set("nodeTypeText", Build.Text("Kind", go.transform))
                .Set("nodeImages", new[] { Blank("waveNext"), Blank("waveCombat"), Blank("waveElite"), Blank("waveBoss"), Blank("waveEvent") })
                .Set("difficultyKey", FightKinds);
            return go.GetComponent<StageDisplay>().Set("waveCounter", go.GetComponent<WaveCounter>());
        }

        // The party's synergies: each synergy with a node a hero that has it.
        private static void SynergyHud(Transform hud)
        {
            GameObject display = Engine.MakeAsset(Build.UI("Synergy", null, typeof(Button), typeof(SynergyDisplay)));
            display.GetComponent<SynergyDisplay>().Set("icon", Build.UI<Image>("Icon", display.transform))
                .Set("iconShade", Build.UI<Image>("Shade", display.transform))
                .Set("nodes", Enumerable.Range(0, 4).Select(i => Build.UI<Image>("Node" + i, display.transform)).ToList())
                .Set("nodeColors", new[] { Blank("synergyNodeOff"), Blank("synergyNode1"), Blank("synergyNode"), Blank("synergyNodeFull") });
            GameObject window = Build.UI("Synergies", hud, typeof(SynergyWindow));
            window.GetComponent<SynergyWindow>().Set("container", Build.UI("List", window.transform).transform).Set("synergyDisplayPrefab", display.GetComponent<SynergyDisplay>());
        }

        // The screen at the end of a fight: its title, one reward a pivot, and Continue.
        private static GameObject EndLevelScreen()
        {
            GameObject screen = Engine.MakeAsset(Build.UI("EndCombatScreen", null, typeof(Canvas), typeof(EndCombatHudController)));
            Transform panel = Build.UI("Panel", screen.transform).transform;
            GameObject income = Build.UI("Rewards", panel, typeof(EndCombatHudIncomeControl));
            income.GetComponent<EndCombatHudIncomeControl>().Set("pivots", Enumerable.Range(0, 8).Select(i => Build.UI("Reward" + i, income.transform)).ToList());
            screen.GetComponent<EndCombatHudController>()
                .Set("victoryTitle", Phrase("Victory", panel, "Victory!").gameObject)
                .Set("defeatTitle", Phrase("Defeat", panel, "Defeat...").gameObject)
                .Set("endGameTitle", RunWon(panel, screen.GetComponent<EndCombatHudController>()))
                .Set("incomeControl", income.GetComponent<EndCombatHudIncomeControl>())
                .Set("goldIncomePrefab", CombatGoldIncome()).Set("itemIncomePrefab", CombatItemIncome()).Set("trophyIncomePrefab", CombatTrophyIncome())
                .Set("trophySprites", new[] { Blank("trophyRed"), Blank("trophyBlue"), Blank("trophyDraw") })
                .Set("trophyTitles", new[] { "trophyRed", "trophyBlue", "trophyDraw" })
                .Set("trophyDescriptions", new[] { "trophyRedDesc", "trophyBlueDesc", "trophyDrawDesc" })
                .Set("trophyFlavors", new[] { "trophyRedFlavor", "trophyBlueFlavor", "trophyDrawFlavor" });
            Phrase("Text", Build.Button("Continue", panel, screen.GetComponent<EndCombatHudController>(), nameof(EndCombatHudController.Continue)).transform, "Continue");
            return screen;
        }

        // The title of a won run, with the offer to go on to the next loop instead of ending the run.
        private static GameObject RunWon(Transform panel, EndCombatHudController controller)
        {
            GameObject won = Build.UI("RunWon", panel);
            Phrase("Title", won.transform, "The realm is saved!");
            Phrase("Text", Build.Button("GoOn", won.transform, controller, nameof(EndCombatHudController.Loop)).transform, "Go on: next loop");
            return won;
        }

        // The end-of-combat HUD's income prefabs, shared with the interaction scene's loot.
        private static GameObject CombatGoldIncome()
        {
            GameObject go = Engine.MakeAsset(Build.UI("GoldIncome", null, typeof(EndCombatHudGoldIncome)));
            go.GetComponent<EndCombatHudGoldIncome>().Set("goldImage", Build.UI<Image>("Icon", go.transform))
                .Set("goldTextSource", Build.Text("Source", go.transform)).Set("goldTextIncome", Build.Text("Gold", go.transform))
                .Set("goldTextTotal", Build.Text("Total", go.transform));
            go.GetComponent<EndCombatHudGoldIncome>().Get("goldImage").Set("sprite", Blank("gold"));
            return go;
        }

        private static GameObject CombatItemIncome()
        {
            GameObject go = Engine.MakeAsset(Build.UI("ItemIncome", null, typeof(EndCombatHudItemIncome)));
            go.GetComponent<EndCombatHudItemIncome>().Set("itemImageBg", Build.UI<Image>("Border", go.transform))
                .Set("itemImage", Build.UI<Image>("Icon", go.transform)).Set("itemName", Build.Text("Name", go.transform))
                .Set("defaultItemSprite", Blank("itemDefault")).Set("defaultItemSpriteBg", Blank("itemDefaultBg"));
            return go;
        }

        private static GameObject CombatTrophyIncome()
        {
            GameObject go = Engine.MakeAsset(Build.UI("TrophyIncome", null, typeof(EndCombatHudTrophyIncome)));
            go.GetComponent<EndCombatHudTrophyIncome>().Set("trophyImageBg", Build.UI<Image>("Border", go.transform))
                .Set("trophyImage", Build.UI<Image>("Icon", go.transform)).Set("trophyName", Build.Text("Name", go.transform))
                .Set("defaulttrophySprite", Blank("trophy")).Set("defaulttrophySpriteBg", Blank("trophyBg"));
            return go;
        }

        // The mythic deities' skills, by the shrine's deity index, each switched off until MythicSkillsSpawner switches
        // on the chosen ones: a hidden unit of the party that casts on its own cooldown over the whole arena.
        private static List<GameObject> GodSkills(Transform parent)
        {
            GameObject God(string name, float cooldown, TargetType targets, Func<GameObject, EffectBase> effect)
            {
                GameObject god = Build.Obj(name, parent, typeof(EntityController), typeof(AttributeController), typeof(SkillController));
                god.GetComponent<EntityController>().Type = EntityType.HiddenUnit;
                god.GetComponent<EntityController>().Team = Team.Player;
                GameObject s = Build.Obj("Skill", god.transform);
                AoEEffect area = s.AddComponent<AoEEffect>().Set("isGlobal", true).Set("radius", 30f).Set("targetType", targets)
                    .Set("ignoreTarget", true).Set("effects", new[] { effect(s) });
                s.AddComponent<CooldownLegoSkill>().Set("Priority", 1).Set("cooldown", cooldown).Set("coolup", cooldown / 2).Set("recovery", 0.3f)
                    .Set("nextSkill", s.AddComponent<TargetSelfLegoSkill>().Set("effects", new EffectBase[] { area }));
                god.SetActive(false);
                return god;
            }

            return new List<GameObject>
            {
                God("Sun", 8, TargetType.Ally, s => s.AddComponent<HealReworkEffect>().Set("heal", new[] { 3f })),
                God("Storm", 6, TargetType.Enemy, s => s.AddComponent<DamageReworkEffect>().Set("damage", new[] { 3f })),
                God("Winter", 7, TargetType.Enemy, s => s.AddComponent<FrostbiteEffect>().Set("stack", 30f).Set("stackPerLevel", 0f)
                    .Set("stackSprite", Blank("buffFrostbite")).Set("activeFirstSprite", Blank("buffFrozen")).Set("activeSprite", Blank("buffFrozenBroken"))),
                God("Forest", 12, TargetType.Ally, s => s.AddComponent<BarkskinEffect>().Set("quantity", 2)
                    .Set("durationBase", new AttributeValue(6)).Set("buffIcon", Blank("buffBarkskin"))),
                God("War", 10, TargetType.Ally, s => s.AddComponent<StackingAttributeEffect>().Set("buffId", "WarGod").Set("attributeId", "dmg")
                    .Set("stackValue", new AttributeValue(1)).Set("maxStack", 3).Set("duration", 8f).Set("buffIcon", Blank("buffWarGod"))),
            };
        }

        [Scene("VictoryScreen")]
        private static void VictoryScreen()
        {
            Build.Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            Canvas canvas = Build.Canvas();
            GameObject screen = Build.UI("Victory", canvas.transform, typeof(UglyGameReset), typeof(GoToMenuButton));
            GameObject lose = Build.UI("Lose", screen.transform);
            Build.Text("Text", lose.transform);
            lose.SetActive(false);
            Transform party = Build.UI("Party", screen.transform).transform;
            screen.GetComponent<UglyGameReset>().Set("winSFX", Clip("win")).Set("title", Build.Text("Title", screen.transform))
                .Set("loseText", lose).Set("bossFightTimer", Build.Text("BossFightTimer", screen.transform))
                .Set("unlockAnimation", Build.UI("UnlockAnimation", screen.transform)).Set("unlockAnimationText", Phrase("UnlockText", screen.transform, "New heroes unlocked!").gameObject)
                .Set("heroes", Enumerable.Range(0, 5).Select(i => Build.UI<Image>("Hero" + i, party)).ToList());
            Phrase("Text", Build.Button("Menu", screen.transform, screen.GetComponent<GoToMenuButton>(), nameof(GoToMenuButton.GoToMenu)).transform, "Main Menu");
        }
    }
}
