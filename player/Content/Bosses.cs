// The boss prefabs, as the editor's boss prefabs hold them: a unit body (Units.cs) tagged "boss" with its HealthBarBoss
// (its bar from BossHPManager), its BossSoftDamageCap (ends the wave when it goes, times the fight), its skills, and
// its phase controller with every part that controller looks up. Each boss gets an enemy key (the zone's boss wave
// names it): dr the Druid (Forest), fk the Lunatic Frost King (Frost), kr the Kraken (Deep), sb the Soul Bender
// (Koiland), dgr and dgb the Red and Blue Dreek gods (Dreek). Also the Dreek gods' blessings (DreekBlessData).
using System.Collections.Generic;
using System.Linq;
using BRAVETOR.Tweens;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    internal static partial class Content
    {
        // DreekProgressController.redSkills / blueSkills: the blessings each god gives the side it favours.
        internal static List<DreekBlessData> RedBlesses = new List<DreekBlessData>();
        internal static List<DreekBlessData> BlueBlesses = new List<DreekBlessData>();

        private static void LoadBosses()
        {
            using (Engine.Deferred())
            {
                Enemies.Add(Druid());
                Enemies.Add(FrostKing());
                Enemies.Add(Kraken());
                Enemies.Add(SoulBender());
                Enemies.Add(DreekGod(true));
                Enemies.Add(DreekGod(false));
                RedBlesses = new List<DreekBlessData>
                {
                    Bless("DreekBlessWrath", "Wrath", s => Every(s, 1, 6, 2, OnSelf(s, Area(s, 30, TargetType.Ally, false,
                        Stacking(s, "DreekWrath", "dmg", new AttributeValue(1), 3, 6))))),
                    Bless("DreekBlessSpears", "Spears", s => Every(s, 1, 5, 3, OnClosest(s, 30, Damage(s, 4, 6, 8)))),
                };
                BlueBlesses = new List<DreekBlessData>
                {
                    Bless("DreekBlessWisdom", "Wisdom", s => Every(s, 1, 7, 2, OnSelf(s, Area(s, 30, TargetType.Ally, false, HealEffect(s, 3))))),
                    Bless("DreekBlessShield", "Shield", s => Every(s, 1, 9, 3, OnSelf(s, Area(s, 30, TargetType.Ally, false, Block(s, 1, 6))))),
                };
            }
        }

        // A boss body: a wave enemy that keeps its own stats (SynergyItemGetter skips bosses), with its bar and its fight timer.
        private static GameObject Boss(string name, string barName, float hp, float speed, List<AttKeyValue> attributes, Color color,
            float size, bool miniBar = false)
        {
            GameObject unit = Body(name, 2, new[] { "boss" }, hp, 40, speed, attributes, color, size);
            unit.AddComponent<SynergyItemGetter>();
            unit.AddComponent<LoopAttributeScaler>();
            unit.AddComponent<HealthBarBoss>().Set("bossName", barName).Set("useMiniBar", miniBar);
            unit.AddComponent<BossSoftDamageCap>();
            return unit;
        }

        private static EnemyKeyPair Key(GameObject boss, params string[] keys)
            => new EnemyKeyPair { Enemy = boss.GetComponent<Health>(), Keys = keys.ToList() };

        private static GameObject Part(GameObject unit, string name) => unit.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

        private static SpriteRenderer Renderer(GameObject unit, string name) => Part(unit, name).GetComponent<SpriteRenderer>();

        private static GameObject Inactive(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.SetActive(false);
            return go;
        }

        private static AudioClip Sound(string name) => new AudioClip { name = name };

        // The Druid: below half health he roots himself in barkskin, turns into his second form, calls the wood's
        // beasts, and after the stop cleanses himself (DruidBossSpecial).
        private static EnemyKeyPair Druid()
        {
            GameObject unit = Boss("Druid", "Druid", 260, 1.6f, Atts(("armor", 2, 0)), new Color(0.3f, 0.6f, 0.25f), 0.8f);
            Chase(unit, 1.3f);
            Melee(Child(unit, "Staff"), 1, 1.8f, 5, 2, 1.8f);
            GameObject thorns = Child(unit, "Thorns");
            Every(thorns, 3, 6, 3, OnClosest(thorns, 3, Area(thorns, 2, TargetType.Enemy, true, Damage(thorns, 6, 8, 10), Dot(thorns, "Poison", 1, 4))));
            Summon(Child(unit, "Roots"), 2, minionPrefab, 1, 8);

            GameObject massSummon = Inactive(unit, "MassSummon");
            Summon(massSummon, 4, wolfPrefab, 3, 6);

            GameObject graphics = Part(unit, "Graphics");
            Animator animator = graphics.AddComponent<Animator>();
            SpriteRenderer face = Build.Add<SpriteRenderer>("Face", graphics.transform);
            face.sprite = Art("DruidFace");
            SpriteRenderer weapon = Renderer(unit, "Weapon");
            TweenFloaty weaponTween = weapon.gameObject.AddComponent<TweenFloaty>();
            FXEffect cleanse = Child(unit, "Cleanse").AddComponent<FXEffect>().Set("sfx", Sound("druidCleanse"));
            unit.AddComponent<DruidBossSpecial>().Set("stopDelay", 7f).Set("audioSpawn", Sound("druidSpawn"))
                .Set("audioCastStart", Sound("druidCast")).Set("audioCastLoop", Sound("druidCastLoop"))
                .Set("loopSource", Build.Add<AudioSource>("Loop", unit.transform)).Set("buffIcon", Art("buffBarkskin"))
                .Set("bodyLvl2", Art("Druid2")).Set("bodyRenderer", Renderer(unit, "Body")).Set("faceLvl2", Art("DruidFace2"))
                .Set("faceRenderer", face).Set("weaponRenderer", weapon).Set("bodyAnimator", animator).Set("weaponTween", weaponTween)
                .Set("massSummonSkill", new List<GameObject> { massSummon }).Set("cleanseEffect", cleanse);
            return Key(unit, "dr");
        }

        // The Lunatic Frost King: flies from lit bonfire to lit bonfire putting them out and leaving eggs that hatch
        // chicks (BossFrostMovement); at half health he flies off, the bonfires die and the bomber chicks sweep the
        // field, then he comes back into a blizzard with all bonfires lit (BossFrostHalfController, ChickenBombers).
        private static EnemyKeyPair FrostKing()
        {
            EntityController chick = Summoned("FrostChick", 8, 2.4f, new[] { "chick" }, s =>
            {
                GameObject peck = Child(s, "Peck");
                Melee(peck, 1, 1.4f, 1, 1, 1.3f, Frost(peck, 15));
            });
            EntityController bomber = Bomber();
            GameObject egg = Engine.MakeAsset(new GameObject("Egg"));
            Build.Add<SpriteRenderer>("Shell", egg.transform).sprite = Art("egg");
            egg.AddComponent<EggController>().Set("troopPositions", new List<Vector2> { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) })
                .Set("mainColor", new Color(0.85f, 0.9f, 1f)).Set("chickRef", chick).Set("hatchDuration", 3f);

            GameObject unit = Boss("FrostKing", "Lunatic Frost King", 300, 1.2f, Atts(("armor", 1, 0)), new Color(0.55f, 0.75f, 1f), 0.8f);
            GameObject ice = Child(unit, "IceBolt");
            Shoot(ice, 1, 1.6f, 7, 0.4f, Damage(ice, 4, 5, 6), Frost(ice, 30));
            GameObject nova = Child(unit, "Nova");
            Every(nova, 2, 7, 4, OnSelf(nova, Area(nova, 2.5f, TargetType.Enemy, false, Damage(nova, 5, 7, 9), Frost(nova, 40))));

            Animator animator = Part(unit, "Graphics").AddComponent<Animator>();
            BossFrostMovement movement = unit.AddComponent<BossFrostMovement>().Set("changePositionDelay", 10f)
                .Set("animator", animator).Set("eggSummon", egg.GetComponent<EggController>()).Set("soundFX", Sound("wings"));
            GameObject blizzard = Inactive(unit, "Blizzard");
            blizzard.AddComponent<AuraEmitter>().Set("radius", 30f).Set("refreshRate", 1f).Set("targetsEnemies", true)
                .Set("auraEffects", new List<EffectBase> { Frost(blizzard, 10) });
            GameObject bombers = Inactive(unit, "ChickenBombers");
            BossFrostHalfController half = unit.AddComponent<BossFrostHalfController>().Set("bossFrostMovement", movement).Set("blizzard", blizzard);
            half.Set("chickenBombers", bombers.AddComponent<ChickenBombers>().Set("bossFrostHalfController", half)
                .Set("chickenRef", chick).Set("bomberChickenRef", bomber)
                .Set("pointPairs", new List<PointPair> { Pair(-12, 3, 12, 3), Pair(12, -3, -12, -3) })
                .Set("rapidFire1", new List<PointPair> { Pair(-12, 0, 12, 0) })
                .Set("rapidFire2", new List<PointPair> { Pair(0, 8, 0, -8) }));
            return Key(unit, "fk");
        }

        private static PointPair Pair(float x1, float y1, float x2, float y2)
            => new PointPair { startPoint = new Vector2(x1, y1), endPoint = new Vector2(x2, y2) };

        // A bomber chick crosses the field and freezes every foe it flies over; it can't be hit.
        private static EntityController Bomber()
        {
            GameObject go = Engine.MakeAsset(new GameObject("BomberChick"));
            EntityController entity = go.AddComponent<EntityController>();
            entity.Type = EntityType.Skill;
            entity.Team = 2;
            go.AddComponent<AttributeController>();
            Build.Add<SpriteRenderer>("Body", go.transform).sprite = Art("BomberChick");
            go.AddComponent<AuraEmitter>().Set("radius", 1f).Set("refreshRate", 0.25f)
                .Set("auraEffects", new List<EffectBase> { Damage(go, 2, 3, 4), Frost(go, 20) });
            return entity;
        }

        // The Kraken: rises from the deep with its tentacles (KrakenSpecialControls); at half health it sinks, the sea
        // goes black, the oxygen stops and its eyes open all around the King, then it comes back with more tentacles
        // and summons (KrakenBlackout).
        private static EnemyKeyPair Kraken()
        {
            GameObject unit = Boss("Kraken", "Kraken", 340, 0f, Atts(("armor", 2, 0)), new Color(0.45f, 0.25f, 0.55f), 1.2f);
            GameObject ink = Child(unit, "Ink");
            Shoot(ink, 1, 2.2f, 12, 0.8f, Damage(ink, 5, 6, 7), Dot(ink, "Ink", 1, 3));
            GameObject whirl = Child(unit, "Whirlpool");
            Every(whirl, 2, 8, 4, OnClosest(whirl, 12, Area(whirl, 2f, TargetType.Enemy, true, Damage(whirl, 6, 8, 10))));
            SkillController main = unit.GetComponent<SkillController>();

            GameObject tentacles = Inactive(unit, "Tentacles");
            SkillController left = Tentacle(tentacles, "Left", new Vector2(-4, 1));
            SkillController right = Tentacle(tentacles, "Right", new Vector2(4, 1));
            GameObject secondTentacles = Inactive(unit, "SecondTentacles");
            SkillController bottomLeft = Tentacle(secondTentacles, "BottomLeft", new Vector2(-4, -3));
            SkillController bottomRight = Tentacle(secondTentacles, "BottomRight", new Vector2(4, -3));
            GameObject secondSummons = Inactive(unit, "SecondSummons");
            Summon(secondSummons, 3, minionPrefab, 2, 6);
            GameObject centerEye = Inactive(unit, "CenterEye");
            Every(centerEye, 4, 4, 2, OnClosest(centerEye, 30, Damage(centerEye, 3, 4, 5)));

            Animator dance = Part(unit, "Graphics").AddComponent<Animator>();
            dance.enabled = false;
            KrakenSpecialControls controls = unit.AddComponent<KrakenSpecialControls>().Set("skillControllers", new List<SkillController> { left, right })
                .Set("danceAnimation", dance).Set("healthBarBoss", unit.GetComponent<HealthBarBoss>()).Set("mainSkillController", main)
                .Set("tentacles", tentacles);
            unit.AddComponent<KrakenBlackout>().Set("spriteRenderers", new List<SpriteRenderer> { Renderer(unit, "Body") })
                .Set("bossHealth", unit.GetComponent<Health>()).Set("centerEye", centerEye).Set("eyePrefab", KrakenEye())
                .Set("skillController", new[] { main, left, right, bottomLeft, bottomRight }).Set("specialControls", controls)
                .Set("secondTentacles", secondTentacles).Set("secondSummons", secondSummons).Set("audioClip", Sound("krakenBlackout"));
            return Key(unit, "kr");
        }

        // A tentacle: an arm of the Kraken that slams the foes near it; it can't be hit.
        private static SkillController Tentacle(GameObject parent, string name, Vector2 position)
        {
            GameObject go = Child(parent, name);
            go.transform.localPosition = position;
            EntityController entity = go.AddComponent<EntityController>();
            entity.Type = EntityType.Skill;
            entity.Team = 2;
            go.AddComponent<AttributeController>();
            Build.Add<SpriteRenderer>("Body", go.transform).sprite = Art("Tentacle");
            Every(go, 1, 3, 1.5f, OnClosest(go, 3, Area(go, 1.5f, TargetType.Enemy, true, Damage(go, 4, 5, 6))));
            return go.AddComponent<SkillController>().Set("startOn", false);
        }

        // An eye of the blackout: it opens, looks at the closest foe once, hurts it and closes (KrakenEyeGraphics).
        private static GameObject KrakenEye()
        {
            GameObject go = Engine.MakeAsset(new GameObject("KrakenEye"));
            EntityController entity = go.AddComponent<EntityController>();
            entity.Type = EntityType.Skill;
            entity.Team = 2;
            go.AddComponent<AttributeController>();
            go.AddComponent<SpriteRenderer>().sprite = Art("KrakenEye");
            go.AddComponent<Animator>();
            FadeAndDie fade = go.AddComponent<FadeAndDie>().Set("waitExternalTrigger", true);
            CooldownLegoSkill look = Every(go, 1, 99, 0, OnClosest(go, 30, Damage(go, 2, 3, 4)));
            SkillController skills = go.AddComponent<SkillController>().Set("startOn", false);
            go.AddComponent<KrakenEyeGraphics>().Set("fadeAndDie", fade).Set("skillController", skills).Set("skillRef", look).Set("loopAnim", false);
            return go;
        }

        // The Soul Bender: comes down from the blood moon; at half health he prays, strikes his own side four times,
        // and comes back red, chasing the King (SoulBenderController, SoulBenderHands).
        private static EnemyKeyPair SoulBender()
        {
            GameObject unit = Boss("SoulBender", "Soul Bender", 280, 2f, Atts(("armor", 1, 0)), new Color(0.8f, 0.2f, 0.3f), 0.7f);
            GameObject chase = Child(unit, "ChaseKing");
            chase.AddComponent<StandAloneMovement>().Set("stopRadius", 1.4f);
            GameObject slash = Child(unit, "Slash");
            Melee(slash, 1, 1.5f, 5, 2, 1.8f);
            GameObject firstPhase = Child(unit, "Souls");
            Summon(firstPhase, 2, minionPrefab, 2, 7);
            GameObject secondPhase = Inactive(unit, "BloodMoon");
            Every(secondPhase, 3, 5, 2, OnSelf(secondPhase, Area(secondPhase, 3, TargetType.Enemy, false, Damage(secondPhase, 6, 8, 10))));
            GameObject murder = Child(unit, "MurderAllies");
            TargetSelfLegoSkill murderAllies = OnSelf(murder, Area(murder, 30, TargetType.Ally, false, Damage(murder, 3, 4, 5)));
            GameObject cut = Child(unit, "Reposition");
            TentacleSmack smack = cut.AddComponent<TentacleSmack>().Set("smackDelay", 0.5f).Set("tentacleAnim", SmackAnim());
            QuickCutEffect reposition = cut.AddComponent<QuickCutEffect>().Set("delay", 0.5f).Set("tentacleSmackRef", smack);

            GameObject hands = Child(unit, "Hands");
            GameObject leftHand = Child(hands, "LeftHand");
            GameObject rightHand = Inactive(hands, "RightHand");
            GameObject rightSword = Child(hands, "RightSword");
            GameObject prayHands = Inactive(hands, "PrayHands");
            SpriteRenderer moon = Build.Add<SpriteRenderer>("BloodMoon", hands.transform);
            moon.sprite = Art("moon");
            SpriteRenderer aura = Build.Add<SpriteRenderer>("RedAura", hands.transform);
            aura.gameObject.SetActive(false);
            unit.AddComponent<SoulBenderHands>().Set("leftHand", leftHand).Set("rightHand", rightHand).Set("rightSword", rightSword)
                .Set("prayHands", prayHands).Set("secondPhaseSprites", new List<SpriteRenderer> { aura })
                .Set("secondPhaseSprite", Art("bloodMoon")).Set("bloodmoonRenderer", moon);
            unit.AddComponent<SoulBenderController>().Set("firstPhaseObjects", new List<GameObject> { firstPhase })
                .Set("secondPhaseObjects", new List<GameObject> { secondPhase }).Set("chaseKingMovement", chase)
                .Set("repositionCut", reposition).Set("murderAllies", murderAllies).Set("secondPhaseColor", new Color(0.6f, 0f, 0.1f));
            return Key(unit, "sb");
        }

        // The slash the Soul Bender draws when he cuts back to the middle.
        private static TentacleAnim SmackAnim()
        {
            GameObject go = Engine.MakeAsset(new GameObject("Slash"));
            go.AddComponent<Collider2D>().isTrigger = true;
            return go.AddComponent<TentacleAnim>().Set("baseArea", Build.UI<Image>("Base", go.transform))
                .Set("fillArea", Build.UI<Image>("Fill", go.transform)).Set("fadeAndDie", go.AddComponent<FadeAndDie>().Set("waitExternalTrigger", true));
        }

        // A Dreek god: Ares the Red (main bar) or Zeus the Blue (mini bar). Each grows with the devotion its side won
        // (and the draws); the first to fall hands its weapon to the other, whose second phase ends the fight
        // (IDreekBossController, DreekBossfightController); at half health each one changes stance.
        private static EnemyKeyPair DreekGod(bool isRed)
        {
            string name = isRed ? "DreekRed" : "DreekBlue";
            GameObject unit = Boss(name, isRed ? "Ares" : "Zeus", 220, isRed ? 1.8f : 1.4f,
                Atts(("armor", 1, 0), ("BossExtraHP", 150, 0), ("BossExtraArmor", 2, 0)),
                isRed ? new Color(0.9f, 0.2f, 0.15f) : new Color(0.2f, 0.45f, 0.95f), 0.7f, !isRed);
            unit.GetComponent<BossSoftDamageCap>().EndFightOnDeath = false;
            Chase(unit, isRed ? 1.3f : 4f);
            Child(unit, "Fight").AddComponent<DreekBossfightController>();

            GameObject first = Child(unit, "FirstPhase");
            if (isRed) Melee(first, 1, 1.4f, 5, 2, 1.8f);
            else Shoot(first, 1, 1.6f, 6, 0.4f, Damage(first, 4, 5, 6));
            GameObject mid = Inactive(unit, "Stance");
            Every(mid, 2, 6, 1, OnSelf(mid, Self(mid, Stacking(mid, isRed ? "AresFury" : "ZeusFocus", "cdr", new AttributeValue(0, 15), 3, -1))));
            GameObject secondPre = Inactive(unit, "SecondPhasePre");
            if (isRed) Melee(secondPre, 1, 1.2f, 7, 2, 1.8f);
            else Shoot(secondPre, 1, 1.3f, 6, 0.5f, Damage(secondPre, 5, 6, 7));
            GameObject second = Inactive(unit, "SecondPhase");
            Every(second, 3, 6, 2, OnClosest(second, 8, Area(second, 2, TargetType.Enemy, true, Damage(second, 6, 8, 10))));

            GameObject ult = Child(unit, "Ultimate");
            TargetKingSkill blink = ult.AddComponent<TargetKingSkill>().Set("effects", new List<EffectBase>
            {
                ult.AddComponent<FXEffect>().Set("sfx", Sound("dreekBlink")).Set("attackAnim", true),
            });
            TargetSelfLegoSkill storm = OnSelf(ult, Area(ult, 30, TargetType.Enemy, false, Damage(ult, 3, 4, 5)));
            SpriteRenderer weapon = Build.Add<SpriteRenderer>("DroppedWeapon", unit.transform);
            weapon.sprite = Art(name + "Weapon");
            weapon.gameObject.SetActive(false);

            IDreekBossController controller = isRed
                ? unit.AddComponent<DreekRedBossController>().Set("blinkSkill", blink).Set("stormSpearSkill", storm)
                : (IDreekBossController)unit.AddComponent<DreekBlueBossController>().Set("blinkSkill", blink).Set("corgiStormSkill", storm);
            controller.Set("isRed", isRed).Set("weaponRef", weapon).Set("bossCap", unit.GetComponent<BossSoftDamageCap>())
                .Set("secondPhaseName", isRed ? "Ares, God of Two Weapons" : "Zeus, God of Two Weapons")
                .Set("secondPhaseLoop", Sound(name + "Loop"))
                .Set("firstPhaseStuffPre", new List<GameObject> { first }).Set("firstPhaseStuff", new List<GameObject> { mid })
                .Set("midPhaseStuff", new List<GameObject> { mid }).Set("secondPhaseStuffPre", new List<GameObject> { secondPre })
                .Set("secondPhaseStuff", new List<GameObject> { second });
            return Key(unit, isRed ? "dgr" : "dgb");
        }

        // A blessing: its skill is cloned under the caster of the side that gets it (DreekBlessSkillsController).
        private static DreekBlessData Bless(string key, string name, System.Action<GameObject> skill)
        {
            GameObject go = Engine.MakeAsset(new GameObject(name));
            skill(go);
            return new DreekBlessData { name = key, Icon = Art(key), TooltipKey = key, SkillPrefab = go };
        }

        private static HealEffect HealEffect(GameObject s, float amount) => s.AddComponent<HealEffect>().Set("HealAmount", amount);
    }
}
