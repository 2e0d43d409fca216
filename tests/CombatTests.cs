using System;
using System.Collections.Generic;
using System.Linq;
using BRAVETOR.Levels;
using Player;
using Synergies;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    // The combat scene: waves from the wave files, the King steered and the party following, units fighting on their own,
    // synergies, the end of a fight (rewards, defeat, PermaDeath) and the endless loop after a won run.
    public class CombatTests
    {
        // A new run from the menu (ContinueGame.NewGame) in the Forest (as WorldManager.SetActiveZone picks it), with these
        // heroes bought into the party as the shop places them (PartyHero.SetHero, PlaceHero) and the run's hero pool
        // drawn as the map draws it.
        private static void NewRun(params string[] heroes)
        {
            Game.Fresh();
            Program.Boot();
            Frames.Run(120);
            Commands.Find("Canvas/MainMenu").GetComponent<ContinueGame>().NewGame();
            ZonesManager.Instance.SetCurrentZone(Content.Zone(ZoneId.Forest));
            for (int i = 0; i < heroes.Length; i++)
            {
                HeroDataRework hero = UnityEngine.Object.Instantiate(Content.Heroes.First(h => h.ID == heroes[i]), PartyData.Instance.HeroHolder);
                PartyData.Instance.HeroesRework[i] = hero;
                hero.GetComponent<TooltipAttributeOperator>().EnterParty();
                SynergyManager.Instance.AddHero(hero);
            }
            HeroDataManager.Instance.GenerateRunHeroPool();
            Frames.Run(2);
        }

        // Enters a fight as a map node does (MapProgress.PrepareRoomData): the node's waves, then the zone's combat scene.
        private static void Fight(Action loadWaves)
        {
            loadWaves();
            LevelLoader.Instance.GoToScene(CombatManager.Instance.CombatNameZone);
            Frames.Run(12);
            Assert.Equal("Combat", SceneManager.GetActiveScene().name);
        }

        private static List<Health> Units(int team) => UnityEngine.Object.FindObjectsOfType<Health>()
            .Where(h => h.GetComponent<EntityController>().Team == team && h.GetComponent<EntityController>().Type == EntityType.Unit).ToList();

        private static Health Unit(string name) => UnityEngine.Object.FindObjectsOfType<Health>().Single(h => h.name == name + "(Clone)");

        private static void RunUntil(Func<bool> done, float seconds)
        {
            for (int f = 0; f < Frames.ForSeconds(seconds) && !done(); f++) Frames.Run(1);
        }

        // The stage's waves come from its wave files: the wave counter has a node a wave, and the first wave
        // ("a: 2 sk" in the middle column) spawns its two skeletons; felling them brings the next wave.
        [Fact]
        public void EnteringAFightSpawnsTheWavesOfItsWaveFile()
        {
            NewRun("knight");
            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1));

            string stage = Commands.Show(Commands.Find("HUD/Stage"));
            Assert.Contains("Kind \"Fight\"", stage);
            Assert.Equal(new[] { "waveCombat", "waveNext" }, Commands.Find("HUD/Stage/Waves").GetComponentsInChildren<UnityEngine.UI.Image>().Select(i => i.sprite.name));
            Assert.Empty(Units(2));

            RunUntil(() => Units(2).Count == 2, 4);
            Assert.Equal(new[] { "Skeleton(Clone)", "Skeleton(Clone)" }, Units(2).Select(u => u.name));
            Assert.All(Units(2), u => Assert.True(Mathf.Abs(u.transform.position.x) <= 1.01f && Mathf.Abs(Mathf.Abs(u.transform.position.y) - 3.5f) <= 1.01f));

            foreach (Health skeleton in Units(2)) skeleton.TakeDamage(new DamagePayload(1000));
            Frames.Run(1);
            RunUntil(() => Units(2).Count > 0, 5);
            Assert.Equal((2, 2), CombatSpawner.Instance.GetWaveProgress());
            Assert.Equal(new[] { "waveCombat", "waveCombat" }, Commands.Find("HUD/Stage/Waves").GetComponentsInChildren<UnityEngine.UI.Image>().Select(i => i.sprite.name));
            Assert.NotEmpty(Units(2));
            Assert.Empty(Engine.Exceptions);
        }

        // The King walks where the stick (or WASD) points and the party keeps its formation around him; when he falls
        // the fight is lost.
        [Fact]
        public void TheKingMovesOnTheStickThePartyFollowsAndHisFallLosesTheFight()
        {
            NewRun("knight", "archer");
            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1));
            Vector3 king = KingController.Instance.transform.position, knight = Unit("Knight").transform.position;

            Commands.Execute("move 1 0");
            Frames.Run(Frames.ForSeconds(0.5f));
            Commands.Execute("move 0 0");
            Frames.Run(Frames.ForSeconds(0.5f));

            Vector3 moved = KingController.Instance.transform.position;
            Assert.True(moved.x - king.x > 1f && Mathf.Abs(moved.y - king.y) < 0.01f);
            Assert.True(Vector3.Distance(Unit("Knight").transform.position - moved, knight - king) < 0.3f);

            Commands.Execute("hold W");
            Frames.Run(Frames.ForSeconds(0.5f));
            Commands.Execute("release W");
            Assert.True(KingController.Instance.transform.position.y - moved.y > 1f);

            KingController.Instance.GetComponent<Health>().TakeDamage(new DamagePayload(1000));
            Frames.Run(2);
            Assert.Contains("Defeat \"Defeat...\"", Commands.Show(Commands.Find("EndCombatScreen(Clone)")));
            Assert.True(CombatManager.Instance.CombatDefeat);
            Assert.Empty(Engine.Exceptions);
        }

        // Heroes and enemies use their skills on their own: hits show as damage numbers and on the HP bars, the
        // Knight's guard puts its Block buff up, and each hero's damage is counted for the MVP.
        [Fact]
        public void HeroesAndEnemiesUseTheirSkillsOnTheirOwn()
        {
            NewRun("knight", "archer", "cleric", "berserker");
            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1));
            Assert.DoesNotContain("BuffIcon", Commands.Show(Commands.Find("Knight(Clone)")));

            Frames.Run(Frames.ForSeconds(5));

            Assert.Contains("BuffIcon(Clone) [buffBlock]", Commands.Show(Commands.Find("Knight(Clone)")));
            Assert.NotEmpty(Commands.Find("Combat/FloatingTexts").GetComponentsInChildren<TMPro.TMP_Text>());
            Assert.Contains(Units(2), u => Commands.Show(u.gameObject).Contains("fill="));
            Assert.True(ProgressManager.Instance.partyData[1].damageDelt > 0);
            Assert.True(ProgressManager.Instance.partyData.Sum(h => h.damageTaken) > 0);
            Assert.Empty(Engine.Exceptions);
        }

        // The party's synergies show in the HUD, and every unit of the party gets the bonus of the tier each synergy
        // reached: two Protagonists give each the Protagonist skill, two Tough heroes give each 1 armour; one Rusher, nothing.
        [Fact]
        public void ThePartysSynergiesShowAndGiveTheirBonuses()
        {
            NewRun("knight", "rogue", "berserker");
            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1));

            Dictionary<string, string[]> nodes = Commands.Find("HUD/Synergies/List").GetComponentsInChildren<UI.SynergyDisplay>().ToDictionary(
                d => d.GetComponentsInChildren<UnityEngine.UI.Image>().Single(i => i.name == "Icon").sprite.name,
                d => d.GetComponentsInChildren<UnityEngine.UI.Image>().Where(i => i.name.StartsWith("Node")).Select(i => i.sprite.name).ToArray());
            Assert.Equal(new[] { "synergyNode", "synergyNode", "synergyNodeOff", "synergyNodeOff" }, nodes["synergyProtagonist"]);
            Assert.Equal(new[] { "synergyNode1", "synergyNodeOff", "synergyNodeOff", "synergyNodeOff" }, nodes["synergyRusher"]);
            Assert.Equal(new[] { "synergyNodeOff", "synergyNodeOff", "synergyNodeOff", "synergyNodeOff" }, nodes["synergyMythic"]);
            Assert.All(Units(1), u => Assert.Single(u.GetComponentsInChildren<ProtagonistBonus>()));
            Assert.Equal(new[] { ("King", 1f), ("Knight", 3f), ("Rogue", 1f), ("Berserker", 2f) },
                Units(1).Select(u => (u.name.Replace("(Clone)", ""), u.GetComponent<AttributeController>().GetAttribute("armor").Value)));
            Assert.Equal(0f, Units(1)[0].GetComponent<AttributeController>().GetAttribute("dmg").Value);
            Assert.Empty(Engine.Exceptions);
        }

        // The party wins its fight; the end screen shows the fight's gold, the MVP gets a token, and Continue goes
        // on to the shop with the gold added.
        [Fact]
        public void TheLastWavesEndShowsTheRewardsAndTheRunGoesOnToTheShop()
        {
            NewRun("knight", "archer", "mage", "cleric");
            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1));
            Commands.Execute("move 1 0");
            Frames.Run(Frames.ForSeconds(0.5f));
            Commands.Execute("move 0 0");

            RunUntil(() => UnityEngine.Object.FindObjectOfType<EndCombatHudController>(), 40);

            string screen = Commands.Show(Commands.Find("EndCombatScreen(Clone)"));
            Assert.Contains("Victory \"Victory!\"", screen);
            Assert.Contains("Source \"Level Gold\"", screen);
            Assert.Contains("+3</color>", screen);
            Assert.Contains("Total \"6\"", screen);
            Assert.Equal(1, PartyData.Instance.HeroesRework.Sum(h => h ? h.Tokens : 0));
            // The King falling after the victory leaves the victory screen alone.
            KingController.Instance.GetComponent<Health>().Die();
            Frames.Run(2);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<EndCombatHudController>());

            Commands.Execute("click EndCombatScreen(Clone)/Panel/Continue");
            Frames.Run(12);
            Assert.Equal("Shop Rework", SceneManager.GetActiveScene().name);
            Assert.Equal(6, ShopData.Instance.Gold);
            Assert.Empty(Engine.Exceptions);
        }

        // Once the run is won, the end screen offers to go on: the next zone's second act, one loop further, from
        // the shop; its enemies carry the loop's stats and heroes may level further.
        [Fact]
        public void AWonRunGoesOnToTheNextLoop()
        {
            NewRun("knight");
            Fight(CombatManager.Instance.LoadBossSpawn);
            Game.FellEnemiesUntilTheEnd();
            Assert.Contains("Title \"The realm is saved!\"", Commands.Show(Commands.Find("EndCombatScreen(Clone)")));

            Commands.Execute("click EndCombatScreen(Clone)/Panel/RunWon/GoOn");
            Frames.Run(12);

            Assert.Equal("Shop Rework", SceneManager.GetActiveScene().name);
            Assert.Equal(1, MapGlobalInfo.currentLoop);
            Assert.Equal((2, 9), (MapGlobalInfo.actualAct, MapGlobalInfo.actualLayer));
            Assert.Equal(ZoneId.Frost, CombatManager.Instance.Zone.zoneId);
            Assert.Equal(5, PartyData.Instance.HeroesRework[0].GetTotalMaxLevel());

            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal6));
            RunUntil(() => Units(2).Count > 0, 4);
            AttributeController enemy = Units(2)[0].GetComponent<AttributeController>();
            Assert.Equal(10f, enemy.GetAttribute("hp").Value);
            Assert.Equal(4f, enemy.GetAttribute("ad").Value);
            Assert.Empty(Engine.Exceptions);
        }

        // Damage is cut by the target's armour (0.2 a point, over 1 + 0.2 a point) but never below 1, and a damage effect
        // adds its owner's "dmg" (and "ad" by its scale: 2 + 1 + 4 here); a heal adds its owner's "heal" (and "ad": 2 + 1 + 3),
        // the target's "healReduction" takes from it, and it stops at the maximum. Each shows as a floating number.
        [Fact]
        public void DamageAndHealFollowAttributesAndArmour()
        {
            NewRun("knight", "archer");
            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1));
            Health knight = Unit("Knight"), archer = Unit("Archer");
            EntityController owner = archer.GetComponent<EntityController>();
            Assert.Equal(2f, knight.GetComponent<AttributeController>().GetAttribute("armor").Value);

            knight.TakeDamage(new DamagePayload(14));
            Assert.Equal(30f - 10f, knight.GetCurrent(), 3);
            knight.TakeDamage(new DamagePayload(0.5f));
            Assert.Equal(19f, knight.GetCurrent(), 3);

            var damage = new GameObject("Hit").AddComponent<DamageReworkEffect>();
            archer.GetComponent<AttributeController>().AddAttributeValue("dmg", new AttributeValue(4));
            damage.LoadAttributes(archer.GetComponent<AttributeController>());
            damage.Activate(knight.GetComponent<EntityController>(), owner);
            Assert.Equal(19f - 5f, knight.GetCurrent(), 3);

            var heal = new GameObject("Mend").AddComponent<HealReworkEffect>();
            archer.GetComponent<AttributeController>().AddAttributeValue("heal", new AttributeValue(3));
            knight.GetComponent<AttributeController>().AddAttributeValue("healReduction", new AttributeValue(-1));
            heal.LoadAttributes(archer.GetComponent<AttributeController>());
            heal.Activate(knight.GetComponent<EntityController>(), owner);
            Assert.Equal(14f + 2f + 1f + 3f - 1f, knight.GetCurrent(), 3);
            for (int i = 0; i < 3; i++) heal.Activate(knight.GetComponent<EntityController>(), owner);
            Assert.Equal(30f, knight.GetCurrent(), 3);

            List<string> numbers = Commands.Find("Combat/FloatingTexts").GetComponentsInChildren<TMPro.TMP_Text>().Select(t => t.text).ToList();
            Assert.Equal(new[] { "10!", "1", "5", "5", "5", "5", "5" }, numbers);

            // A hit that may not kill (the Owl's while it flies) takes what the armour leaves of it, and only a hit of
            // the whole health or more leaves 1.
            knight.TakeDamage(new DamagePayload(28) { IsLethal = false });
            Assert.Equal(30f - 20f, knight.GetCurrent(), 3);
            knight.TakeDamage(new DamagePayload(100) { IsLethal = false });
            Assert.Equal(1f, knight.GetCurrent(), 3);
            Assert.Empty(Engine.Exceptions);
        }

        // A stacking buff adds its value a stack up to its maximum, shows its stacks on its icon, and when its time runs
        // out it leaves with everything it added; each new stack starts its time again.
        [Fact]
        public void AStackingBuffStacksToItsMaximumAndExpires()
        {
            NewRun("knight", "berserker");
            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1));
            Health knight = Unit("Knight");
            AttributeController attributes = knight.GetComponent<AttributeController>();
            EffectBase rage = Unit("Berserker").GetComponentsInChildren<StackingAttributeEffect>().Single();
            float cdr = attributes.GetAttribute("cdr").Mult;

            for (int i = 0; i < 7; i++) rage.Activate(knight.GetComponent<EntityController>(), knight.GetComponent<EntityController>());
            Assert.Equal(cdr + 8 * 6, attributes.GetAttribute("cdr").Mult, 3);
            Assert.Contains("BuffIcon(Clone) [buffRage]\n        Counter \"6\"", Commands.Show(knight.gameObject).Replace("\r", ""));

            Frames.Run(Frames.ForSeconds(4));
            rage.Activate(knight.GetComponent<EntityController>(), knight.GetComponent<EntityController>());
            Frames.Run(Frames.ForSeconds(4));
            Assert.Equal(cdr + 8 * 6, attributes.GetAttribute("cdr").Mult, 3);

            Frames.Run(Frames.ForSeconds(2.5f));
            Assert.Equal(cdr, attributes.GetAttribute("cdr").Mult, 3);
            Assert.DoesNotContain("buffRage", Commands.Show(knight.gameObject));

            // A Block used up before its time, then received again, lasts the new Block's time.
            Health berserker = Unit("Berserker");
            BuffController buffs = berserker.GetComponent<BuffController>();
            buffs.ReceiveBuff(new BlockBuff { Quantity = 1, Duration = 3 });
            Frames.Run(Frames.ForSeconds(1));
            berserker.TakeDamage(new DamagePayload(1));
            Assert.False(buffs.TryGetBuff("Block", out _));
            buffs.ReceiveBuff(new BlockBuff { Quantity = 99, Duration = 6 });
            Frames.Run(Frames.ForSeconds(3));
            Assert.True(buffs.TryGetBuff("Block", out _));
            Assert.Empty(Engine.Exceptions);
        }

        // The Archer's arrow flies past the Knight standing in its way and hits the skeleton it was shot at: its
        // targeter (AoETargeterInjector, enemies) lets through whoever is not its target.
        [Fact]
        public void AProjectileHitsOnlyItsTargetersTargets()
        {
            NewRun("knight", "archer");
            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1));
            Health archer = Unit("Archer"), knight = Unit("Knight");
            KingController.Instance.GetComponent<MovementController>().LockMovement(true);
            foreach (Health hero in new[] { archer, knight }) hero.GetComponent<MovementController>().LockMovement(true);
            archer.transform.position = new Vector3(0f, 0f);
            knight.transform.position = new Vector3(2f, 0f);
            KingController.Instance.transform.position = new Vector3(-3f, 3f);
            Health skeleton = UnityEngine.Object.Instantiate(Content.Enemies.First(e => e.Keys.Contains("sk")).Enemy, new Vector3(4f, 0f), Quaternion.identity);
            skeleton.GetComponentInChildren<StandAloneMovement>().gameObject.SetActive(false);
            skeleton.GetComponentInChildren<MeleeSkill>().gameObject.SetActive(false);
            Frames.Run(2);
            float skeletonHp = skeleton.GetCurrent();

            RunUntil(() => skeleton.GetCurrent() < skeletonHp, 2);

            Assert.Equal(skeletonHp - 3f, skeleton.GetCurrent(), 3);
            Assert.Equal(knight.GetMax(), knight.GetCurrent());
            Assert.Empty(Engine.Exceptions);
        }

        // A synergy's bonus is that of the highest tier its hero count reaches: Tough gives nothing to one hero, 1 armour
        // from two, and 3 armour and 15 health from four.
        [Fact]
        public void ASynergyGivesTheTierItsCountReaches()
        {
            NewRun("knight");
            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1));
            SynergyBonusBase tough = SynergyManager.Instance.GetSynergyByName("Tough").GetComponent<SynergyBonusBase>();

            var gains = new List<(float armor, float hp)>();
            foreach (int count in new[] { 1, 2, 3, 4 })
            {
                Health knight = UnityEngine.Object.Instantiate(Content.Heroes.First(h => h.ID == "knight").HeroPrefab);
                AttributeController attributes = knight.GetComponent<AttributeController>();
                float armor = attributes.GetAttribute("armor").Value, hp = attributes.GetAttribute("hp").Value;
                tough.EnableSynergyBonus(knight.GetComponent<EntityController>(), count);
                gains.Add((attributes.GetAttribute("armor").Value - armor, attributes.GetAttribute("hp").Value - hp));
            }

            Assert.Equal(new[] { (0f, 0f), (1f, 0f), (1f, 0f), (3f, 15f) }, gains);
            Assert.Equal(new[] { 0, 1, 1, 2 }, new[] { 1, 2, 3, 4 }.Select(tough.GetCurrentTier));
            Assert.Empty(Engine.Exceptions);
        }

        // The rewards follow the fight's difficulty: gold from its row of GoldPerCombatLayer; an elite adds the green
        // book (item 118) to the bag, an event four items; a boss ends the run and its two best heroes get a token each.
        [Fact]
        public void RewardsFollowTheFightsDifficulty()
        {
            NewRun("knight", "archer");
            Fight(() => CombatManager.Instance.LoadThemedSpawn(new MapNodeData { Layer = 3, HeroTheme = "archer" }));
            Game.FellEnemiesUntilTheEnd();
            string elite = Commands.Show(Commands.Find("EndCombatScreen(Clone)"));
            Assert.Contains("+6</color>", elite);
            Assert.Equal(1, elite.Split("ItemIncome(Clone)").Length - 1);
            Assert.Equal(new[] { "118" }, BagData.Instance.BagItems.Where(i => i).Select(i => i.ID));
            Assert.Equal(3 + 6, ShopData.Instance.Gold);
            Commands.Execute("click EndCombatScreen(Clone)/Panel/Continue");
            Frames.Run(12);

            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Event));
            Game.FellEnemiesUntilTheEnd();
            string @event = Commands.Show(Commands.Find("EndCombatScreen(Clone)"));
            Assert.Contains("+4</color>", @event);
            Assert.Equal(4, @event.Split("ItemIncome(Clone)").Length - 1);
            Assert.Equal(5, BagData.Instance.BagItems.Count(i => i));
            Commands.Execute("click EndCombatScreen(Clone)/Panel/Continue");
            Frames.Run(12);

            int tokens = PartyData.Instance.HeroesRework.Sum(h => h ? h.Tokens : 0);
            Fight(CombatManager.Instance.LoadBossSpawn);
            Game.FellEnemiesUntilTheEnd();
            string boss = Commands.Show(Commands.Find("EndCombatScreen(Clone)"));
            Assert.Contains("Title \"The realm is saved!\"", boss);
            Assert.DoesNotContain("GoldIncome", boss);
            Assert.Equal(3 + 6 + 4 + 10, ShopData.Instance.Gold);
            Assert.Equal(tokens + 2, PartyData.Instance.HeroesRework.Sum(h => h ? h.Tokens : 0));
            Assert.Empty(Engine.Exceptions);
        }

        // Under PermaDeath a hero who fell is gone from the party once the fight is left, and his items go to the bag;
        // losing (the King fell) resets the run and shows the lost run.
        [Fact]
        public void UnderPermaDeathAFallenHeroLeavesThePartyAndADefeatResetsTheRun()
        {
            NewRun("knight", "archer");
            PlayerPrefs.SetInt("PermaDeath", 1);
            ItemData charm = UnityEngine.Object.Instantiate(ItemManager.Instance.GetItemByID("11"), PartyData.Instance.ItemHolder);
            PartyData.Instance.HeroesRework[1].SetItemInIndex(charm, 0);
            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1));

            Unit("Archer").TakeDamage(new DamagePayload(1000));
            Game.FellEnemiesUntilTheEnd();
            Commands.Execute("click EndCombatScreen(Clone)/Panel/Continue");
            Frames.Run(12);
            Assert.Equal("Shop Rework", SceneManager.GetActiveScene().name);
            Assert.Equal("knight", PartyData.Instance.HeroesRework[0].ID);
            Assert.Null(PartyData.Instance.HeroesRework[1]);
            Assert.Contains(charm, BagData.Instance.BagItems);

            Fight(() => CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal2));
            KingController.Instance.GetComponent<Health>().TakeDamage(new DamagePayload(1000));
            Frames.Run(2);
            Commands.Execute("click EndCombatScreen(Clone)/Panel/Continue");
            Frames.Run(12);
            Assert.Equal("VictoryScreen", SceneManager.GetActiveScene().name);
            Assert.Contains("Lose\n    Text \"The King has fallen. The run is over.\"", Commands.Show(Commands.Find("Canvas/Victory")).Replace("\r", ""));
            Assert.Equal(new[] { "king" }, PartyData.Instance.HeroesRework.Where(h => h).Select(h => h.ID));
            Assert.Equal(3, ShopData.Instance.Gold);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
