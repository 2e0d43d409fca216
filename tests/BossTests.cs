// Boss fights and the Dreek zone, through the player: a run set up as the map sets it (the zone chosen, the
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
            // LoadScene takes effect on a later frame, so these two frames load the combat scene
            // before any command runs.
            SceneManager.LoadScene(CombatManager.Instance.CombatNameZone);
            Frames.Run(2);
        }

        // The boss node's fight from its last wave on, the zone's boss (for the rules of a boss's fight).
        private static void EnterBossWave()
        {
            CombatManager.Instance.LoadBossSpawn();
            // Only the first wave is dropped. The boss wave comes first only while the boss spawn
            // has exactly two waves.
            CombatManager.Instance.SpawnInfo.Waves.RemoveAt(0);
            SceneManager.LoadScene(CombatManager.Instance.CombatNameZone);
            Frames.Run(2);
        }

        // Plays on (killing the other foes when asked) until the condition holds, at most for the seconds given.
        private static bool PlayUntil(System.Func<bool> done, float seconds, bool killMinions = true)
        {
            // Each step is 0.25 s of game time, so 6 seconds gives at most 24 steps.
            for (float t = 0; t < seconds && !done(); t += 0.25f)
            {
                if (killMinions) KillMinions();
                Commands.Execute("wait 0.25");
            }
            // The condition is checked once more, so one met during the last wait still passes.
            return done();
        }

        private static T[] All<T>() where T : Component => Object.FindObjectsOfType<T>();

        /// <summary>
        /// The Owl counts as landed only when its entity type is Unit. Any other type counts as in
        /// the air.
        /// </summary>
        private static bool Landed(Health owl) => owl.GetComponent<EntityController>().Type == EntityType.Unit;

        /// <summary>
        /// Only entities on team 2 with a Health component count. The boss tag separates the bosses
        /// from the rest.
        /// </summary>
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
            // This allows up to 40 tries of 0.5 s, about 20 s of play. If the boss never shows,
            // First throws and the test fails here.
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
            // A missing path makes Find throw. That case counts as not shown.
            try { return Commands.Find(path).activeInHierarchy; }
            catch (System.Exception) { return false; }
        }

        // The Forest's boss node starts the Druid; his bar follows the damage dealt, his second form comes at half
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
            // The bar is only compared after the percentage has dropped, so a fill of 1 cannot
            // pass by chance. The two values must match to 3 decimals.
            Assert.True(druid.GetPercentage() < 1f);
            Assert.Equal(druid.GetPercentage(), fill.fillAmount, 3);

            // This allows at most 60 rounds of 100 damage, one every 0.5 s. A destroyed Druid
            // tests false, which ends the loop.
            for (int i = 0; i < 60 && druid; i++)
            {
                KillMinions();
                // The Druid is checked again because KillMinions runs in between, and a destroyed
                // Druid can no longer be found by name.
                if (druid) Commands.Execute("menu \"Druid(Clone)\" \"Take 100 damage\"");
                Commands.Execute("wait 0.5");
            }
            Assert.False(druid);
            // The boss moment was set at his half-health turn and must still be the clip after his
            // death.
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
        // (The Frost's boss is the Owl, tested on its own below; the Lunatic Frost King is the older form of the Frost's
        // boss, with the same eggs and bonfires: no zone names him, his wave is given here.)
        [Theory]
        [InlineData(ZoneId.Forest, "Druid(Clone)", "Druid(Clone)/MassSummon", true, null)]
        [InlineData(ZoneId.Frost, "FrostKing(Clone)", "ChickenBombers", false, "a: 1 fk\n\n-/a/-\n")]
        [InlineData(ZoneId.Deep, "Kraken(Clone)", "Kraken(Clone)/CenterEye", true, null)]
        [InlineData(ZoneId.Koiland, "SoulBender(Clone)", "SoulBender(Clone)/BloodMoon", true, null)]
        [InlineData(ZoneId.Dreek, "DreekRed(Clone)", "DreekRed(Clone)/Stance", false, null)]
        public void ABossTurnsToItsSecondPhaseAtHalfHealth(ZoneId zone, string boss, string secondPhase, bool music, string wave)
        {
            StartRun(zone);
            // With no wave given, the fight is the zone's boss node as the map loads it. Otherwise
            // the given stage text replaces the node's last wave.
            if (wave == null) EnterBossNode();
            else
            {
                CombatManager.Instance.LoadBossSpawn();
                CombatManager.Instance.SpawnInfo.Waves[CombatManager.Instance.SpawnInfo.Waves.Count - 1] =
                    CombatManager.Instance.ReadStageText(new TextAsset(wave) { name = "FrostKingWave" }, false);
                SceneManager.LoadScene(CombatManager.Instance.CombatNameZone);
                Frames.Run(2);
            }
            Health health = WaitForBoss(boss);
            // The test waits first so that a second phase shown too early would be caught below.
            Commands.Execute("wait 2.5");
            Assert.False(Shown(secondPhase));

            // The 1000 damage must at least reach half health. The turn then caps it at exactly
            // 0.5, checked next.
            Commands.Execute($"menu \"{boss}\" \"Take 1000 damage\"");

            Assert.True(health);
            Assert.Equal(0.5f, health.GetPercentage(), 3);
            // A null clip counts as no boss moment.
            Assert.Equal(music, Commands.Find("Combat/BossTrack/Effects").GetComponent<AudioSource>().clip?.name == "bossMoment");
            // The test allows up to 20 s for the phase's object to appear.
            for (int i = 0; i < 40 && !Shown(secondPhase); i++)
            {
                KillMinions();
                Commands.Execute("wait 0.5");
            }
            Assert.True(Shown(secondPhase));
            Assert.Empty(Engine.Exceptions);
            // The Kraken's lower tentacles follow its eye and slam the King when he walks up to one.
            if (zone != ZoneId.Deep) return;
            Assert.True(PlayUntil(() => Shown("Kraken(Clone)/SecondTentacles/BottomLeft"), 3));
            int slams = 0;
            // Activations are counted only from here on, after the tentacle is shown.
            Commands.Find("Kraken(Clone)/SecondTentacles/BottomLeft").GetComponent<CooldownLegoSkill>().OnSkillActivated += () => slams++;
            // The King walks left and slightly down for 1.3 s toward the bottom-left tentacle,
            // then stops.
            Run("move -1 -0.3", "wait 1.3", "move 0 0");
            Assert.True(PlayUntil(() => slams > 0, 4));
        }

        // The Dreek gods: the first to fall hands its weapon to the other, who gets its extra health on top of what it
        // has left, its second-phase name on the main bar, its ultimate and the fight's end on its death.
        [Fact]
        public void TheLastDreekGodStandingTakesTheSecondPhaseAndEndsTheFight()
        {
            StartRun(ZoneId.Dreek);
            EnterBossNode();
            Health red = WaitForBoss("DreekRed(Clone)");
            Health blue = WaitForBoss("DreekBlue(Clone)");
            Commands.Execute("wait 0.5");
            Assert.Equal("Zeus", Text("Combat/BossHUD/BossBars/MiniBar1/Name"));

            // A boss's turn stops a hit at half, so this first hit only takes Ares to half. The
            // next hit kills him.
            Commands.Execute("menu \"DreekRed(Clone)\" \"Take 999999 damage\"");
            // Zeus's health is read between the two hits, so the extra health is measured against
            // what he had just before Ares fell.
            float left = blue.GetCurrent(), max = blue.GetMax();
            Commands.Execute("menu \"DreekRed(Clone)\" \"Take 999999 damage\"");
            Assert.False(red);
            // The extra is read after the handover. It must be added to both the maximum and the
            // current health, to 1 decimal.
            float extra = blue.GetComponent<AttributeController>().GetAttribute("BossExtraHP").Value;
            Assert.Equal(max + extra, blue.GetMax(), 1);
            Assert.Equal(left + extra, blue.GetCurrent(), 1);
            // This wait gives the second phase time to take over the bar and the music.
            Commands.Execute("wait 2.5");

            Assert.Equal("Zeus, God of Two Weapons", Text("Combat/BossHUD/BossBars/MainBar/Name"));
            Assert.Equal("bossMoment", Commands.Find("Combat/BossTrack/Effects").GetComponent<AudioSource>().clip.name);
            Assert.Equal("DreekBlueLoop", Commands.Find("Combat/BossTrack/Loop").GetComponent<AudioSource>().clip.name);
            // His first ultimate: he jumps, then his storm strikes the party.
            Assert.True(PlayUntil(() => Shown("LightningStrike(Clone)"), 3, false));

            Commands.Execute("menu \"DreekBlue(Clone)\" \"Take 999999 damage\"");
            Commands.Execute("wait 1");
            Assert.False(blue);
            Assert.True(Commands.Find("EndCombatScreen(Clone)/Panel/RunWon").activeInHierarchy);
            Assert.Empty(Engine.Exceptions);
        }

        // The Frost: its boss node starts the Owl. It dives onto the lit bonfire and puts it out (another one lights),
        // and shows its bar; in its frost cocoon a hit from afar barely scratches it. At half health it flies off: the
        // bonfires die, the boss music plays its moment, it turns white, its shadow sweeps the field leaving frost zones,
        // one bonfire comes back and the global blizzard falls there; it snatches a hero into an egg and lands again with
        // a triple volley. Beating it completes the Frost and unlocks the Deep.
        [Fact]
        public void TheFrostBossNodeStartsTheOwlWhoseSecondPhaseBombardsTheFieldAndBeatingItCompletesTheFrost()
        {
            StartRun(ZoneId.Frost);
            EnterBossNode();
            Health owl = WaitForBoss("Owl(Clone)");
            Assert.False(Landed(owl));
            // Exactly one bonfire may be lit at the start, because Single throws otherwise.
            BonfireBehaviour lit = All<BonfireBehaviour>().Single(b => b.IsLit);
            Assert.True(PlayUntil(() => Landed(owl), 6));
            // Positions are compared as Vector2, so any difference in z is ignored.
            Assert.Equal((Vector2)lit.transform.position, (Vector2)owl.transform.position);
            Assert.False(lit.IsLit);
            Commands.Execute("wait 1.1");
            // The first bonfire is out (checked above), so the single lit one must be another.
            Assert.Single(All<BonfireBehaviour>(), b => b.IsLit);
            Assert.Equal("Frost Owl", Text("Combat/BossHUD/BossBars/MainBar/Name"));

            Commands.Execute("wait 1.5");
            Assert.True(Shown("Owl(Clone)/FrostCocoon/Shield"));
            float before = owl.GetCurrent();
            Commands.Execute("menu \"Owl(Clone)\" \"Take 100 damage\"");
            // Inside the cocoon, 100 damage from the menu may take off only between 1 and 15
            // health.
            Assert.InRange(before - owl.GetCurrent(), 1, 15);

            // The first 1000 leaves the Owl above half. The second crosses half and is capped at
            // exactly 0.5.
            Commands.Execute("menu \"Owl(Clone)\" \"Take 1000 damage\"");
            Assert.True(owl.GetPercentage() > 0.5f);
            Commands.Execute("menu \"Owl(Clone)\" \"Take 1000 damage\"");
            Assert.Equal(0.5f, owl.GetPercentage(), 3);
            Assert.True(PlayUntil(() => Shown("Bombardment/OwlShadow"), 8));
            Assert.DoesNotContain(All<BonfireBehaviour>(), b => b.IsLit);
            Assert.Equal("bossMoment", Commands.Find("Combat/BossTrack/Effects").GetComponent<AudioSource>().clip.name);
            Assert.Equal("OwlWhite", Commands.Find("Owl(Clone)/Graphics/Body").GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(PlayUntil(() => Shown("FrostZone(Clone)"), 3));
            Assert.True(PlayUntil(() => Shown("GlobalBlizzard(Clone)"), 14));
            // The blizzard must fall on the one bonfire that lit again.
            Assert.Equal((Vector2)All<BonfireBehaviour>().Single(b => b.IsLit).transform.position,
                (Vector2)Commands.Find("GlobalBlizzard(Clone)").transform.position);
            Assert.True(PlayUntil(() => All<OwlKidnapEgg>().Any(), 14, false));
            Assert.True(PlayUntil(() => Landed(owl), 6));
            // The landing volley is the repeater set to three shots.
            Assert.Equal(3, (int)owl.GetComponentInChildren<RepeaterSkill>().Get("repeaterCount"));

            Commands.Execute("menu \"Owl(Clone)\" \"Take 999999 damage\"");
            Assert.True(PlayUntil(() => Shown("EndCombatScreen(Clone)/Panel/RunWon"), 3));
            Commands.Execute("click \"EndCombatScreen(Clone)/Panel/Continue\"");
            Commands.Execute("wait 2");
            Assert.Equal(ZoneStates.Beaten, ZonesManager.Instance.GetZoneStatus(Content.Zone(ZoneId.Frost)));
            Assert.Equal(ZoneStates.Unlocked, ZonesManager.Instance.GetZoneStatus(Content.Zone(ZoneId.Deep)));
            Assert.Empty(Engine.Exceptions);
        }

        // While the Owl is up, the chicks of the egg it left count down to its return: when the last one dies it comes
        // down at once (instead of after its long wait). Below three quarters of its health its next flight ends in a
        // dive at the King: the hero beside him is carried off into an egg, hidden and held; breaking the egg lets him
        // out where it lay.
        [Fact]
        public void TheOwlComesDownWhenItsChicksDieAndBelowThreeQuartersSnatchesAHeroIntoAnEgg()
        {
            StartRun(ZoneId.Frost);
            EnterBossWave();
            Health owl = WaitForBoss("Owl(Clone)");
            Assert.True(PlayUntil(() => Landed(owl), 6));
            // It takes off again within 14 s, leaving the egg whose chicks are counted next.
            Assert.True(PlayUntil(() => !Landed(owl), 14));
            // Minions are not killed here, so the two chicks stay alive while counting.
            Assert.True(PlayUntil(() => All<OwlChickDeathEffect>().Length == 2, 5, false));
            Commands.Execute("wait 1");
            // A second later the Owl is still up, which shows that it waits for the chicks.
            Assert.False(Landed(owl));
            foreach (OwlChickDeathEffect chick in All<OwlChickDeathEffect>()) Commands.Execute($"menu \"{chick.name}\" \"Just Die!\"");
            // Once the last chick dies, it must land within 3 s rather than after its long wait.
            Assert.True(PlayUntil(() => Landed(owl), 3));

            Commands.Execute("menu \"Owl(Clone)\" \"Take 100 damage\"");
            // The snatch needs the Owl below three quarters. The range checks that this single hit
            // got it there without crossing half.
            Assert.InRange(owl.GetPercentage(), 0.5f, 0.75f);
            Assert.True(PlayUntil(() => All<OwlKidnapEgg>().Any(), 16, false));
            OwlKidnapEgg egg = All<OwlKidnapEgg>().Single();
            // Exactly one hero may be hidden.
            EntityController hero = All<HeroDataRef>().Select(h => h.GetComponent<EntityController>()).Single(h => h.Type == EntityType.HiddenUnit);
            Assert.True(hero.IsOfTag("hero"));
            Assert.True(hero.GetComponent<BuffController>().TryGetBuff("Root", out _));
            Commands.Execute("wait 1.5");

            // The position is read before the egg is killed.
            Vector2 spot = egg.transform.position;
            Commands.Execute("menu \"KidnapEgg(Clone)\" \"Just Die!\"");
            Assert.Equal(EntityType.Unit, hero.Type);
            Assert.False(hero.GetComponent<BuffController>().TryGetBuff("Root", out _));
            Assert.True(Vector2.Distance(spot, hero.transform.position) < 0.2f);
            Assert.Empty(Engine.Exceptions);
        }

        // The lit bonfire's warmth keeps the frost off whoever stands by it for a while (so the Owl's blizzard spares
        // them); an unlit one gives nothing.
        [Fact]
        public void TheLitBonfiresWarmthKeepsTheFrostOff()
        {
            StartRun(ZoneId.Frost);
            // This is a normal Frost fight, not the boss node.
            CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1);
            SceneManager.LoadScene(CombatManager.Instance.CombatNameZone);
            Commands.Execute("wait 0.5");
            BuffController king = KingController.Instance.GetComponent<BuffController>();
            // The unlit bonfire is tried first. The warmth lasts a while, so starting at the lit
            // one would leave the immunity on for the check at the unlit one.
            KingController.Instance.transform.position = All<BonfireBehaviour>().First(b => !b.IsLit).transform.position;
            Commands.Execute("wait 1.5");
            Assert.False(king.TryGetBuff("FrostbiteImmunity", out _));

            KingController.Instance.transform.position = All<BonfireBehaviour>().Single(b => b.IsLit).transform.position;
            Commands.Execute("wait 1.5");
            Assert.True(king.TryGetBuff("FrostbiteImmunity", out _));
            Assert.Empty(Engine.Exceptions);
        }

        // The Dreek gods' own parts: Ares walks at the party and cleaves before him after a charge; Zeus keeps to the
        // arena's edge and jumps across it to the opposite side. From half health Ares calls his hellhounds and Zeus sets
        // a storm cloud over the arena that strikes the party.
        [Fact]
        public void TheDreekGodsFightWithTheirOwnSkills()
        {
            StartRun(ZoneId.Dreek);
            EnterBossNode();
            Health red = WaitForBoss("DreekRed(Clone)");
            Health blue = WaitForBoss("DreekBlue(Clone)");
            Assert.True(PlayUntil(() => Shown("DreekRed(Clone)/CleaveFill(Clone)"), 5));
            // Zeus must reach the edge within 4 s.
            Assert.True(PlayUntil(() => OnEdge(blue.transform.position), 4));

            Assert.True(PlayUntil(() => Shown("TeleportMark(Clone)"), 6));
            Vector2 mark = Commands.Find("TeleportMark(Clone)").transform.position;
            // A mark more than 8 units away shows the jump goes across the arena.
            Assert.True(Vector2.Distance(mark, blue.transform.position) > 8);
            Assert.True(PlayUntil(() => Vector2.Distance(mark, blue.transform.position) < 0.5f, 2));

            Assert.Empty(All<EntityController>().Where(e => e.name == "Hellhound(Clone)"));
            // The 1000 damage takes Ares to half health, which is when the hounds come. Minions
            // are not killed while they are counted.
            Commands.Execute("menu \"DreekRed(Clone)\" \"Take 1000 damage\"");
            Assert.True(PlayUntil(() => All<EntityController>().Count(e => e.name == "Hellhound(Clone)") == 4, 2, false));
            Commands.Execute("menu \"DreekBlue(Clone)\" \"Take 1000 damage\"");
            Assert.True(PlayUntil(() => Shown("StormCloud(Clone)"), 2));
            Assert.True(PlayUntil(() => Shown("LightningStrike(Clone)"), 4));
            Assert.Empty(Engine.Exceptions);
        }

        // Whether a point is on the arena's edge, where Zeus walks (EdgeMovement's points).
        private static bool OnEdge(Vector2 p)
            => Mathf.Abs(Mathf.Abs(p.x) - 8.5f) < 0.3f || Mathf.Abs(p.y - 2.75f) < 0.3f || Mathf.Abs(p.y + 4.5f) < 0.3f;

        // Ares' block takes every hit: one from afar wears it down by one, one from close by breaks it at once and stuns him.
        [Fact]
        public void AresBlockIsWornDownFromAfarAndBrokenFromCloseBy()
        {
            StartRun(ZoneId.Dreek);
            EnterBossWave();
            Health red = WaitForBoss("DreekRed(Clone)");
            BuffController buffs = red.GetComponent<BuffController>();
            // The party stands back: only the hits below reach him.
            foreach (Health hero in All<HeroDataRef>().Select(h => h.GetComponent<Health>()).Where(h => !h.GetComponent<KingController>()))
                Commands.Execute($"menu \"{hero.name}\" \"Just Die!\"");
            // The King's melee is turned off, so neither the party nor the King hits Ares on its
            // own.
            KingController.Instance.GetComponentInChildren<MeleeSkill>().gameObject.SetActive(false);
            Assert.True(PlayUntil(() => buffs.TryGetBuff("DreekBlock", out _), 5));
            // The buff object is kept, and its Quantity is read again after each hit.
            buffs.TryGetBuff("DreekBlock", out BuffBase block);
            int quantity = ((WickedCustomScripts.DreekBlockBuff)block).Quantity;
            float health = red.GetCurrent();

            Commands.Execute("menu \"DreekRed(Clone)\" \"Take 100 damage\"");
            // The far hit is fully blocked and costs exactly one charge.
            Assert.Equal(health, red.GetCurrent());
            Assert.Equal(quantity - 1, ((WickedCustomScripts.DreekBlockBuff)block).Quantity);

            EntityController king = KingController.Instance.GetComponent<EntityController>();
            // The King stands one unit to Ares' right. As the source of the next hit, this makes
            // it a close one.
            king.transform.position = red.transform.position + Vector3.right;
            red.TakeDamage(new DamagePayload(5, king));
            Assert.Equal(health, red.GetCurrent());
            Assert.False(buffs.TryGetBuff("DreekBlock", out _));
            // The stun shows as a Root buff.
            Assert.True(buffs.TryGetBuff("Root", out _));
            // With the block gone, the same 100 damage now lands.
            Commands.Execute("menu \"DreekRed(Clone)\" \"Take 100 damage\"");
            Assert.True(red.GetCurrent() < health);
            Assert.Empty(Engine.Exceptions);
        }

        // Ares' spear rain plants spears all over the field; a spear goes off (flashes, blows up and goes) by itself after
        // a while, or at once when Zeus' lightning strikes near it.
        [Fact]
        public void AresSpearsGoOffWhenLightningStrikesNearThem()
        {
            StartRun(ZoneId.Dreek);
            EnterBossWave();
            WaitForBoss("DreekRed(Clone)");
            Health zeus = WaitForBoss("DreekBlue(Clone)");
            // The skill is fired directly instead of waiting for the ultimate.
            Commands.Find("DreekRed(Clone)/Ultimate/Storm/SpearRain").GetComponent<BossSpearRain>().TrySkill(out _);
            Commands.Execute("wait 0.1");
            EntityController[] spears = All<EntityController>().Where(e => e.IsOfTag("dreekspear")).ToArray();
            // There must be at least 9 spears, spread more than 10 units apart in x.
            Assert.True(spears.Length >= 9);
            Assert.True(spears.Max(s => s.transform.position.x) - spears.Min(s => s.transform.position.x) > 10);

            EntityController struck = spears[0];
            // The strike lands one unit to the right of the first spear.
            Commands.Find("DreekBlue(Clone)/Ultimate").GetComponent<InvokeAtTargetEffect>()
                .DirectInvoke(struck.transform.position + Vector3.right, zeus.GetComponent<EntityController>());
            Commands.Execute("wait 1.2");
            // After 1.2 s only that spear may be flashing.
            Assert.Equal(new[] { struck }, spears.Where(s => s.GetComponentInChildren<FlashingTween>().enabled));
            Commands.Execute("wait 2.5");
            Assert.False(struck);
            // The struck spear is gone after 2.5 s more while the others still stand. Three
            // seconds after that, all of them are gone.
            Assert.All(spears.Skip(1), s => Assert.True(s));
            Commands.Execute("wait 3");
            Assert.All(spears, s => Assert.False(s));
            Assert.Empty(Engine.Exceptions);
        }

        // In a Dreek fight the King stands on the red god's side, so every kill scores for Ares: the score and the
        // floor's colour move; the fight's end scores the round for red, the shop shows it, and the save keeps it.
        [Fact]
        public void KillsOnTheRedSideScoreTheRoundForAresAndTheSaveKeepsIt()
        {
            StartRun(ZoneId.Dreek);
            CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1);
            SceneManager.LoadScene(CombatManager.Instance.CombatNameZone);
            // The King walks left for 2 s, onto Ares' side.
            Commands.Execute("move -1 0");
            Commands.Execute("wait 2");
            Commands.Execute("move 0 0");
            // The neutral floor colour is taken before any kill.
            Color neutral = Commands.Find("Combat/DevotionFloor").GetComponent<SpriteRenderer>().color;
            Assert.True(Shown("Combat/Highlights/Red"));
            Assert.False(Shown("Combat/Highlights/Blue"));

            // The fight gets at most 30 steps of 0.5 s to end.
            for (int i = 0; i < 30 && !Shown("EndCombatScreen(Clone)"); i++)
            {
                KillMinions();
                Commands.Execute("wait 0.5");
            }
            // The HUD shows kills, two digits per side. The controller's scores below count
            // rounds, so one won fight is 1 to 0.
            Assert.True(int.Parse(Text("Combat/BossHUD/GodScore/Red")) >= 3);
            Assert.Equal("00", Text("Combat/BossHUD/GodScore/Blue"));
            Assert.NotEqual(neutral, Commands.Find("Combat/DevotionFloor").GetComponent<SpriteRenderer>().color);
            Assert.Equal(1, DreekProgressController.RedScore);
            Assert.Equal(0, DreekProgressController.BlueScore);
            Assert.Equal(1, DreekProgressController.NodesMoved);
            Assert.Contains(">Trophy of Ares<", Commands.Show(Commands.Find("EndCombatScreen(Clone)/Panel/Rewards")));

            Commands.Execute("click \"EndCombatScreen(Clone)/Panel/Continue\"");
            Commands.Execute("wait 2");
            Assert.Equal("Shop Rework", SceneManager.GetActiveScene().name);
            // The score reads as red x blue.
            Assert.Equal("1x0", Text("Canvas/DreekScore/Score"));
            Assert.Empty(Engine.Exceptions);

            // After a restart, the values can only come back from the save.
            Game.Restart();
            Program.Boot();
            Frames.Run(120);
            Assert.Equal(1, DreekProgressController.RedScore);
            Assert.Equal(1, DreekProgressController.NodesMoved);
            Assert.Equal(1, (int)WickedSaveManager.Instance.Data["DreekProgressController"]["RedScoreAccumulated"]);
        }

        // A Dreek mage takes the side of the arena it stands on (its own devotion) and casts that god's spell: a burning
        // bolt on Ares' side (left), a freezing one on Zeus' side (right); it takes the god's colour as it crosses.
        [Fact]
        public void ADreekMageCastsTheSpellOfTheSideItStandsOn()
        {
            StartRun(ZoneId.Dreek);
            CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal4);
            SceneManager.LoadScene(CombatManager.Instance.CombatNameZone);
            // Minions are left alive, so the mage is not killed before it is found.
            Assert.True(PlayUntil(() => All<WickedCustomScripts.DreekMageSplitter>().Any(), 4, false));
            GraphicsContainer mage = All<WickedCustomScripts.DreekMageSplitter>().Single().GetComponentInParent<GraphicsContainer>();
            foreach (EntityController foe in Foes(false).Where(f => f.transform != mage.transform)) Commands.Execute($"menu \"{foe.name}\" \"Just Die!\"");

            // Ares' side is at x = -4 and Zeus' side at x = 4.
            foreach ((float x, string buff, Color color) in new[] { (-4f, "Burn", new Color(0.9f, 0.2f, 0.15f)), (4f, "Frostbite", new Color(0.2f, 0.45f, 0.95f)) })
            {
                bool Hit() => All<HeroDataRef>().Any(h => h.GetComponent<BuffController>().TryGetBuff(buff, out _));
                for (int i = 0; i < 24 && !Hit(); i++)
                {
                    // The mage is put back on the side at every step, so its own walking does not
                    // take it across.
                    mage.transform.position = new Vector3(x, 0);
                    Commands.Execute("wait 0.25");
                }
                Assert.True(Hit());
                Assert.Equal(color.ToString(), mage.BodySpriteRenderer.color.ToString());
            }
            Assert.Empty(Engine.Exceptions);
        }

        // The devotion decides the blessings: from the third node on, the round's winner gives its blessing to the
        // party's side and the loser's goes to the foes; a draw gives both to the foes; before that, none.
        [Fact]
        public void TheDevotionScoreDecidesWhoGetsEachGodsBlessing()
        {
            StartRun(ZoneId.Dreek);
            // Each row gives the rounds scored in order, then the gods expected on the party's
            // caster and on the foes' caster. With two rounds the third node is not reached, so no
            // blessing is given.
            foreach ((int[] rounds, string ally, string enemy) in new[]
            {
                (new[] { 1, 1 }, "", ""),
                (new[] { 1, 0, 2 }, "red", "blue"),
                (new[] { -1, -2, 1 }, "blue", "red"),
                (new[] { 0, 0, 0 }, "", "blue,red"),
            })
            {
                // The static progress is reset for each row, so scores do not carry over from the
                // previous row.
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
            // Instantiated prefabs get "(Clone)" added to their names, so the names are matched in
            // that form.
            string[] red = Content.RedBlesses.Select(b => b.SkillPrefab.name + "(Clone)").ToArray();
            string[] blue = Content.BlueBlesses.Select(b => b.SkillPrefab.name + "(Clone)").ToArray();
            // The result is sorted, so both gods read as "blue,red". No blessing gives an empty
            // string.
            return string.Join(",", Commands.Find("Combat/Blessings/" + caster).GetComponentsInChildren<Transform>()
                .Select(t => red.Contains(t.name) ? "red" : blue.Contains(t.name) ? "blue" : null).Where(g => g != null).OrderBy(g => g));
        }
    }
}
