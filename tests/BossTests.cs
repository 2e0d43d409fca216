// J27 boss fights and J28 the Dreek zone, through the player: a run set up as the map sets it (the zone chosen, the
// party, the node's waves loaded by CombatManager), the combat scene loaded, and the fight played with typed commands
// (the Health context menu deals the damage); then the rules they rest on.
using System.Linq;
using Player;
using Synergies;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WickedCustomScripts;
using Xunit;

using static Tests.Game;

namespace Tests
{
    public class BossTests
    {
        // A new run in the zone with a knight and an archer beside the King, as the first shop and the zone choice leave it.
        private static void StartRun(ZoneId zone)
        {
            Game.Fresh();
            Program.Boot();
            Frames.Run(120);
            ZonesManager.Instance.SetCurrentZone(Content.Zone(zone));
            PartyData.Instance.SetUp();
            foreach ((string id, int slot) in new[] { ("knight", 0), ("archer", 1) })
            {
                HeroDataRework hero = Object.Instantiate(Content.Heroes.First(h => h.ID == id), PartyData.Instance.HeroHolder);
                PartyData.Instance.HeroesRework[slot] = hero;
                hero.GetComponent<TooltipAttributeOperator>().EnterParty();
                SynergyManager.Instance.AddHero(hero);
            }
            HeroDataManager.Instance.GenerateRunHeroPool();
        }

        // The boss node, as MapProgress enters it.
        private static void EnterBossNode()
        {
            CombatManager.Instance.LoadBossSpawn();
            SceneManager.LoadScene(CombatManager.Instance.CombatNameZone);
            Frames.Run(2);
        }

        private static EntityController[] Foes(bool bosses)
            => Object.FindObjectsOfType<EntityController>().Where(e => e.Team == 2 && e.GetComponent<Health>() && e.IsOfTag("boss") == bosses).ToArray();

        // Kills the foes that are not bosses (the hero-themed wave before the boss, the boss's summons).
        private static void KillMinions()
        {
            foreach (EntityController foe in Foes(false)) Commands.Execute($"menu \"{foe.name}\" \"Just Die!\"");
        }

        // Plays on (killing the other foes) until the boss of that name stands in the field.
        private static Health WaitForBoss(string name)
        {
            for (int i = 0; i < 40 && !Foes(true).Any(b => b.name == name); i++)
            {
                KillMinions();
                Commands.Execute("wait 0.5");
            }
            return Foes(true).First(b => b.name == name).GetComponent<Health>();
        }

        private static Transform Bar(string name) => Commands.Find("Combat/BossHUD/BossBars/" + name).transform;

        // Whether the object at the path is in the scene and active (what the player sees).
        private static bool Shown(string path)
        {
            try { return Commands.Find(path).activeInHierarchy; }
            catch (System.Exception) { return false; }
        }

        // J27: the Forest's boss node starts the Druid; his bar follows the damage dealt, his second form comes at half
        // health with the boss music's moment; beating him ends the run as won, completes Forest and unlocks Frost.
        [Fact]
        public void TheBossNodeStartsTheZoneBossAndBeatingItCompletesTheZone()
        {
            StartRun(ZoneId.Forest);
            EnterBossNode();
            Health druid = WaitForBoss("Druid(Clone)");
            Commands.Execute("wait 0.1");

            Assert.Equal("Druid", Text("Combat/BossHUD/BossBars/MainBar/Name"));
            Image fill = Bar("MainBar/Fill").GetComponent<Image>();
            Commands.Execute("menu \"Druid(Clone)\" \"Take 100 damage\"");
            Assert.True(druid.GetPercentage() < 1f);
            Assert.Equal(druid.GetPercentage(), fill.fillAmount, 3);

            for (int i = 0; i < 60 && druid; i++)
            {
                KillMinions();
                if (druid) Commands.Execute("menu \"Druid(Clone)\" \"Take 100 damage\"");
                Commands.Execute("wait 0.5");
            }
            Assert.False(druid);
            Assert.Equal("bossMoment", Commands.Find("Combat/BossTrack/Effects").GetComponent<AudioSource>().clip.name);
            Commands.Execute("wait 1");

            Assert.True(Commands.Find("EndCombatScreen(Clone)/Panel/RunWon").activeInHierarchy);
            Commands.Execute("click \"EndCombatScreen(Clone)/Panel/Continue\"");
            Commands.Execute("wait 2");

            Assert.Equal("VictoryScreen", SceneManager.GetActiveScene().name);
            Assert.StartsWith("Boss fight: ", Text("Canvas/Victory/BossFightTimer"));
            Assert.Equal(ZoneStates.Beaten, ZonesManager.Instance.GetZoneStatus(Content.Zone(ZoneId.Forest)));
            Assert.Equal(ZoneStates.Unlocked, ZonesManager.Instance.GetZoneStatus(Content.Zone(ZoneId.Frost)));
            Assert.Empty(Engine.Exceptions);
        }

        // Each zone's boss: a hit that takes it past half health stops at half and turns it to its second phase (each
        // boss's own controller), with what that phase brings into the fight.
        [Theory]
        [InlineData(ZoneId.Forest, "Druid(Clone)", "Druid(Clone)/MassSummon", true)]
        [InlineData(ZoneId.Frost, "FrostKing(Clone)", "ChickenBombers", false)]
        [InlineData(ZoneId.Deep, "Kraken(Clone)", "Kraken(Clone)/CenterEye", true)]
        [InlineData(ZoneId.Koiland, "SoulBender(Clone)", "SoulBender(Clone)/BloodMoon", true)]
        [InlineData(ZoneId.Dreek, "DreekRed(Clone)", "DreekRed(Clone)/Stance", false)]
        public void ABossTurnsToItsSecondPhaseAtHalfHealth(ZoneId zone, string boss, string secondPhase, bool music)
        {
            StartRun(zone);
            EnterBossNode();
            Health health = WaitForBoss(boss);
            Commands.Execute("wait 2.5");
            Assert.False(Shown(secondPhase));

            Commands.Execute($"menu \"{boss}\" \"Take 1000 damage\"");

            Assert.True(health);
            Assert.Equal(0.5f, health.GetPercentage(), 3);
            Assert.Equal(music, Commands.Find("Combat/BossTrack/Effects").GetComponent<AudioSource>().clip?.name == "bossMoment");
            for (int i = 0; i < 40 && !Shown(secondPhase); i++)
            {
                KillMinions();
                Commands.Execute("wait 0.5");
            }
            Assert.True(Shown(secondPhase));
            Assert.Empty(Engine.Exceptions);
        }

        // The Dreek gods: the first to fall hands its weapon to the other, who gets its extra health on top of what it
        // has left, its second-phase name on the main bar and the fight's end on its death.
        [Fact]
        public void TheLastDreekGodStandingTakesTheSecondPhaseAndEndsTheFight()
        {
            StartRun(ZoneId.Dreek);
            EnterBossNode();
            Health red = WaitForBoss("DreekRed(Clone)");
            Health blue = WaitForBoss("DreekBlue(Clone)");
            Commands.Execute("wait 0.5");
            Assert.Equal("Zeus", Text("Combat/BossHUD/BossBars/MiniBar1/Name"));

            Commands.Execute("menu \"DreekRed(Clone)\" \"Take 999999 damage\"");
            float left = blue.GetCurrent(), max = blue.GetMax();
            Commands.Execute("menu \"DreekRed(Clone)\" \"Take 999999 damage\"");
            Assert.False(red);
            float extra = blue.GetComponent<AttributeController>().GetAttribute("BossExtraHP").Value;
            Assert.Equal(max + extra, blue.GetMax(), 1);
            Assert.Equal(left + extra, blue.GetCurrent(), 1);
            Commands.Execute("wait 2.5");

            Assert.Equal("Zeus, God of Two Weapons", Text("Combat/BossHUD/BossBars/MainBar/Name"));
            Assert.Equal("bossMoment", Commands.Find("Combat/BossTrack/Effects").GetComponent<AudioSource>().clip.name);
            Assert.Equal("DreekBlueLoop", Commands.Find("Combat/BossTrack/Loop").GetComponent<AudioSource>().clip.name);

            Commands.Execute("menu \"DreekBlue(Clone)\" \"Take 999999 damage\"");
            Commands.Execute("wait 1");
            Assert.False(blue);
            Assert.True(Commands.Find("EndCombatScreen(Clone)/Panel/RunWon").activeInHierarchy);
            Assert.Empty(Engine.Exceptions);
        }

        // J28: in a Dreek fight the King stands on the red god's side, so every kill scores for Ares: the score and the
        // floor's colour move; the fight's end scores the round for red, the shop shows it, and the save keeps it.
        [Fact]
        public void KillsOnTheRedSideScoreTheRoundForAresAndTheSaveKeepsIt()
        {
            StartRun(ZoneId.Dreek);
            CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1);
            SceneManager.LoadScene(CombatManager.Instance.CombatNameZone);
            Commands.Execute("move -1 0");
            Commands.Execute("wait 2");
            Commands.Execute("move 0 0");
            Color neutral = Commands.Find("Combat/DevotionFloor").GetComponent<SpriteRenderer>().color;

            for (int i = 0; i < 30 && !Shown("EndCombatScreen(Clone)"); i++)
            {
                KillMinions();
                Commands.Execute("wait 0.5");
            }
            Assert.True(int.Parse(Text("Combat/BossHUD/GodScore/Red")) >= 3);
            Assert.Equal("00", Text("Combat/BossHUD/GodScore/Blue"));
            Assert.NotEqual(neutral, Commands.Find("Combat/DevotionFloor").GetComponent<SpriteRenderer>().color);
            Assert.Equal(1, DreekProgressController.RedScore);
            Assert.Equal(0, DreekProgressController.BlueScore);
            Assert.Equal(1, DreekProgressController.NodesMoved);

            Commands.Execute("click \"EndCombatScreen(Clone)/Panel/Continue\"");
            Commands.Execute("wait 2");
            Assert.Equal("Shop Rework", SceneManager.GetActiveScene().name);
            Assert.Equal("1x0", Text("Canvas/DreekScore/Score"));
            Assert.Empty(Engine.Exceptions);

            Game.Restart();
            Program.Boot();
            Frames.Run(120);
            Assert.Equal(1, DreekProgressController.RedScore);
            Assert.Equal(1, DreekProgressController.NodesMoved);
            Assert.Equal(1, (int)WickedSaveManager.Instance.Data["DreekProgressController"]["RedScoreAccumulated"]);
        }

        // The devotion decides the blessings: from the third node on, the round's winner gives its blessing to the
        // party's side and the loser's goes to the foes; a draw gives both to the foes; before that, none.
        [Fact]
        public void TheDevotionScoreDecidesWhoGetsEachGodsBlessing()
        {
            StartRun(ZoneId.Dreek);
            foreach ((int[] rounds, string ally, string enemy) in new[]
            {
                (new[] { 1, 1 }, "", ""),
                (new[] { 1, 0, 2 }, "red", "blue"),
                (new[] { -1, -2, 1 }, "blue", "red"),
                (new[] { 0, 0, 0 }, "", "blue,red"),
            })
            {
                DreekProgressController.SetInitialized(false);
                DreekProgressController.SetUp();
                foreach (int round in rounds) DreekProgressController.ScorePoint(round);
                CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1);
                SceneManager.LoadScene(CombatManager.Instance.CombatNameZone);
                Frames.Run(3);

                Assert.Equal(ally, Blessings("AllyCaster"));
                Assert.Equal(enemy, Blessings("EnemyCaster"));
            }
            Assert.Empty(Engine.Exceptions);
        }

        // The gods whose blessings a caster holds: the blessing's skill prefab is a child of the caster.
        private static string Blessings(string caster)
        {
            string[] red = Content.RedBlesses.Select(b => b.SkillPrefab.name + "(Clone)").ToArray();
            string[] blue = Content.BlueBlesses.Select(b => b.SkillPrefab.name + "(Clone)").ToArray();
            return string.Join(",", Commands.Find("Combat/Blessings/" + caster).GetComponentsInChildren<Transform>()
                .Select(t => red.Contains(t.name) ? "red" : blue.Contains(t.name) ? "blue" : null).Where(g => g != null).OrderBy(g => g));
        }
    }
}
