// The boss prefabs, as the editor's boss prefabs hold them: a unit body (Units.cs) tagged "boss" with its HealthBarBoss
// (its bar from BossHPManager), its BossSoftDamageCap (ends the wave when it goes, times the fight), its skills, and
// its phase controller with every part that controller looks up. Each boss gets an enemy key (the zone's boss wave
// names it): dr the Druid (Forest), ow the Owl (Frost), kr the Kraken (Deep), sb the Soul Bender (Koiland), dgr and
// dgb the Red and Blue Dreek gods (Dreek); fk the Lunatic Frost King, the older form of the Frost's boss (BossFrostMovement:
// the same eggs and bonfires; the Owl's parts came later, BonfireManager's lit-bonfire calls are theirs), which no zone
// names. Also the Dreek gods' blessings (DreekBlessData) and the Dreek mage of the Dreek's waves (dm).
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
                Enemies.Add(Owl());
                Enemies.Add(Kraken());
                Enemies.Add(SoulBender());
                Enemies.Add(DreekGod(true));
                Enemies.Add(DreekGod(false));
                Enemies.Add(DreekMage());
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

        // The Owl, the Frost's boss: it dives from the sky onto the lit bonfire, puts it out (the next one lights), shows
        // its bar and, after a moment, wraps itself in a frost cocoon that pulses frost around it (hits from afar barely
        // scratch it, hits from close shatter it); then it flies off leaving an egg, and comes back after a while, or at
        // once when the egg's chicks are all dead (OwlMovement, OwlChickDeathEffect). Below 3/4 of its health its next
        // flight ends in a dive that snatches a hero into an egg (OwlKidnapHero, OwlKidnapEgg). At half health it flies
        // up, the bonfires die, its shadow bombards the field with frost, one bonfire comes back and a blizzard falls whose
        // frost spares only those by it (OwlBombardmentController, the bonfires' RemoveFrostbiteEffect); it kidnaps, and lands
        // again white, its ice volley fired three times (OwlSwapSprite, RepeaterSkill). From then on every flight ends in
        // a kidnap, and the one after 1/4 of its health in another blizzard.
        private static EnemyKeyPair Owl()
        {
            GameObject unit = Boss("Owl", "Frost Owl", 320, 1f, Atts(("armor", 1, 0)), new Color(0.7f, 0.85f, 1f), 0.8f);
            GameObject graphics = Part(unit, "Graphics");
            Animator animator = graphics.AddComponent<Animator>();
            SpriteRenderer head = Build.Add<SpriteRenderer>("Head", graphics.transform);
            head.sprite = Art("OwlHead");
            TweenFloaty headTween = head.gameObject.AddComponent<TweenFloaty>().Set("duration", 0.6f).Set("floatAmount", 0.1f);

            GameObject volley = Child(unit, "IceVolley");
            ProjectileSkill ice = Shoot(volley, -1, 1.8f, 9, 0.4f, Damage(volley, 3, 4, 5), Frost(volley, 20));
            RepeaterSkill iceVolley = volley.AddComponent<RepeaterSkill>().Set("Priority", 1).Set("repeaterCount", 1).Set("skillToRepeat", ice);

            OwlMovement movement = unit.AddComponent<OwlMovement>();
            Part(unit, "Body").AddComponent<OwlSwapSprite>().Set("newSprite", Art("OwlWhite")).Set("owlMovement", movement);

            // The chicks its eggs hatch: while it is up, their deaths count down to its return.
            GameObject chick = Summoned("OwlChick", 8, 2.4f, new[] { "chick" }, s =>
            {
                GameObject peck = Child(s, "Peck");
                Melee(peck, 1, 1.4f, 1, 1, 1.3f, Frost(peck, 15));
            }).gameObject;
            chick.AddComponent<OwlChickDeathEffect>().Set("owlMovement", movement);
            Template(unit, chick);
            GameObject egg = Inactive(unit, "Egg");
            egg.AddComponent<EntityController>().Type = EntityType.Skill;
            Build.Add<SpriteRenderer>("Shell", egg.transform).sprite = Art("egg");
            EggController eggSummon = egg.AddComponent<EggController>().Set("troopPositions", new List<Vector2> { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) })
                .Set("mainColor", new Color(0.85f, 0.9f, 1f)).Set("chickRef", chick.GetComponent<EntityController>()).Set("hatchDuration", 3f);
            GameObject chicks = Child(unit, "Chicks");
            InvokeAtTargetEffect hatch = chicks.AddComponent<InvokeAtTargetEffect>().Set("summonedEntityRef", egg.GetComponent<EntityController>());

            movement.Set("animator", animator).Set("frostCocoonSkill", FrostCocoon(unit)).Set("bombardmentController", Bombardment(unit))
                .Set("owlKidnapHero", Kidnap(unit)).Set("headTween", headTween).Set("eggSummon", eggSummon).Set("iceVolley", iceVolley)
                .Set("soundFX", Sound("owlWings")).Set("flyUpSFX", Sound("owlFlyUp")).Set("kidnapSFX", Sound("owlKidnap"))
                .Set("summonChicksBeforeFirstKidnap", hatch);
            return Key(unit, "ow");
        }

        // A prefab kept inside the boss's prefab (inactive), as the parts that point back at the boss are.
        private static void Template(GameObject parent, GameObject prefab)
        {
            prefab.transform.SetParent(parent.transform, false);
            prefab.SetActive(false);
        }

        // The frost cocoon: two pulses, each after a charging circle, that hurt and freeze the foes around.
        private static OwlFrostShieldSkill FrostCocoon(GameObject unit)
        {
            GameObject cocoon = Child(unit, "FrostCocoon");
            SpriteRenderer shield = Build.Add<SpriteRenderer>("Shield", cocoon.transform);
            shield.sprite = Art("OwlCocoon");
            shield.gameObject.SetActive(false);
            GameObject charge = Inactive(cocoon, "Charge");
            charge.AddComponent<CircleFillVFX>().Set("maskTransform", Child(charge, "Mask").transform).Set("chargingSFX", Sound("owlCharge"));
            return cocoon.AddComponent<OwlFrostShieldSkill>().Set("shieldSprite", shield).Set("circleFillVFX", charge.GetComponent<CircleFillVFX>())
                .Set("pulseDelay", 3f).Set("pulseCount", 2)
                .Set("effects", new List<EffectBase> { Damage(cocoon, 4, 5, 6), Frost(cocoon, 35) })
                .Set("floatingTextResist", cocoon.AddComponent<FloatingTextEffect>().Set("textContent", "Owl_Resist").Set("textColor", Color.gray))
                .Set("floatingTextResistSFX", cocoon.AddComponent<FXEffect>().Set("sfx", Sound("owlResist")))
                .Set("floatingTextCrit", cocoon.AddComponent<FloatingTextEffect>().Set("textContent", "Owl_Crit").Set("textColor", Color.yellow))
                .Set("floatingTextCritSFX", cocoon.AddComponent<FXEffect>().Set("sfx", Sound("owlShatter")));
        }

        // The second phase's bombardment: the Owl's shadow sweeps the field leaving frost zones behind, then the global
        // blizzard, centred on the lit bonfire, freezes everyone but those its warmth protects.
        private static OwlBombardmentController Bombardment(GameObject unit)
        {
            GameObject go = Child(unit, "Bombardment");
            GameObject shadow = Inactive(go, "OwlShadow");
            Build.Add<SpriteRenderer>("Shadow", shadow.transform).sprite = Art("OwlShadow");
            return go.AddComponent<OwlBombardmentController>().Set("owlShadow", shadow)
                .Set("frostZone", FrostZone(go, "FrostZone", 2, 1f, 15, 1, 2, 3)).Set("globalFrostZone", FrostZone(go, "GlobalBlizzard", 30, 3f, 60, 2, 3, 4))
                .Set("entracePoint", Pair(-14, 8, 14, 8))
                .Set("pointPairs", new List<PointPair> { Pair(-12, 3, 12, 3), Pair(12, -3, -12, -3) })
                .Set("rapidFire1", new List<PointPair> { Pair(-12, 0, 12, 0), Pair(-12, -4, 12, -4) })
                .Set("rapidFire2", new List<PointPair> { Pair(-6, 8, -6, -8), Pair(6, -8, 6, 8) })
                .Set("firstEntranceSFX", Sound("owlScreech")).Set("secondEntranceSFX", Sound("owlScreech2")).Set("swooshSFX", Sound("owlSwoosh"));
        }

        // A frost zone: a circle charges, then frost falls on every foe inside it, and it fades. The global one goes to
        // the lit bonfire first (OwlGlobalBlizzardBonfireSeeker).
        private static GameObject FrostZone(GameObject parent, string name, float radius, float charge, float frost, params float[] damage)
        {
            GameObject go = Inactive(parent, name);
            EntityController entity = go.AddComponent<EntityController>();
            entity.Type = EntityType.Skill;
            entity.Team = 2;
            go.AddComponent<AttributeController>();
            if (radius > 10) go.AddComponent<OwlGlobalBlizzardBonfireSeeker>();
            SpriteRenderer area = Build.Add<SpriteRenderer>("Area", go.transform);
            area.sprite = Art(name);
            go.AddComponent<CircleFillVFX>().Set("playOnStart", true).Set("autoDuration", charge).Set("maskTransform", area.transform)
                .Set("vfxs", new List<EffectBase> { Area(go, radius, TargetType.Enemy, false, Damage(go, damage), Frost(go, frost)) });
            go.AddComponent<FadeAndDie>().Set("rendererFade", area).Set("holdTime", charge).Set("dieTime", charge + 0.5f);
            return go;
        }

        // The kidnap: the Owl's dive snatches a hero near the King into an egg far away (the hero can't act until
        // the party breaks it); with no hero there, the King takes the blow.
        private static OwlKidnapHero Kidnap(GameObject unit)
        {
            GameObject go = Child(unit, "Kidnap");
            GameObject egg = Body("KidnapEgg", 2, new[] { "egg" }, 20, 5, 0, Atts(), new Color(0.85f, 0.9f, 1f), 0.4f);
            SpriteRenderer hero = Build.Add<SpriteRenderer>("Hero", egg.transform);
            egg.AddComponent<OwlKidnapEgg>().Set("spriteRenderer", hero)
                .Set("floatingTextEffect", egg.AddComponent<FloatingTextEffect>());
            return go.AddComponent<OwlKidnapHero>().Set("kidnapEggRef", egg.GetComponent<OwlKidnapEgg>())
                .Set("effects", new List<EffectBase> { Damage(go, 6, 8, 10), Frost(go, 40) });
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
            SkillController left = Tentacle(tentacles, "Left", new Vector2(-4, 1), false);
            SkillController right = Tentacle(tentacles, "Right", new Vector2(4, 1), false);
            GameObject secondTentacles = Inactive(unit, "SecondTentacles");
            SkillController bottomLeft = Tentacle(secondTentacles, "BottomLeft", new Vector2(-4, -3), true);
            SkillController bottomRight = Tentacle(secondTentacles, "BottomRight", new Vector2(4, -3), true);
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

        // A tentacle: an arm of the Kraken that slams the foes near it; it can't be hit. The first ones wait for
        // KrakenSpecialControls to start them as the Kraken rises; the second ones start themselves as they show.
        private static SkillController Tentacle(GameObject parent, string name, Vector2 position, bool startOn)
        {
            GameObject go = Child(parent, name);
            go.transform.localPosition = position;
            EntityController entity = go.AddComponent<EntityController>();
            entity.Type = EntityType.Skill;
            entity.Team = 2;
            go.AddComponent<AttributeController>();
            Build.Add<SpriteRenderer>("Body", go.transform).sprite = Art("Tentacle");
            Every(go, 1, 3, 1.5f, OnClosest(go, 3, Area(go, 1.5f, TargetType.Enemy, true, Damage(go, 4, 5, 6))));
            return go.AddComponent<SkillController>().Set("startOn", startOn);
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
        // (IDreekBossController, DreekBossfightController); at half health each one changes stance. Their parts:
        // FirstPhase (until the weapon comes), Guard and Stance (the stance from half health; both go with the second
        // phase), SecondPhasePre (from the weapon), SecondPhase (after the first ultimate), Ultimate (the blink to the
        // King: a circle charges under him, then the god stands in it, FillCircleEntity, TeleportEntityToSelf).
        private static EnemyKeyPair DreekGod(bool isRed)
        {
            string name = isRed ? "DreekRed" : "DreekBlue";
            GameObject unit = Boss(name, isRed ? "Ares" : "Zeus", 220, isRed ? 1.8f : 1.4f,
                Atts(("armor", 1, 0), ("BossExtraHP", 150, 0), ("BossExtraArmor", 2, 0)),
                isRed ? new Color(0.9f, 0.2f, 0.15f) : new Color(0.2f, 0.45f, 0.95f), 0.7f, !isRed);
            unit.GetComponent<BossSoftDamageCap>().EndFightOnDeath = false;
            Child(unit, "Fight").AddComponent<DreekBossfightController>();
            GameObject halo = Child(Part(unit, "Graphics"), "Halo");
            halo.AddComponent<DreekHaloSpin>().Set("rightHalo", Build.Add<SpriteRenderer>("RightHalo", halo.transform).transform)
                .Set("leftHalo", Build.Add<SpriteRenderer>("LeftHalo", halo.transform).transform);

            GameObject first = Child(unit, "FirstPhase");
            GameObject guard = Child(unit, "Guard");
            GameObject stance = Inactive(unit, "Stance");
            GameObject secondPre = Inactive(unit, "SecondPhasePre");
            GameObject second = Inactive(unit, "SecondPhase");
            GameObject ult = Child(unit, "Ultimate");
            IDreekBossController controller = isRed ? Ares(unit, first, guard, stance, secondPre, second, ult)
                : Zeus(unit, first, guard, stance, secondPre, second, ult);

            SpriteRenderer weapon = Build.Add<SpriteRenderer>("DroppedWeapon", unit.transform);
            weapon.sprite = Art(name + "Weapon");
            weapon.gameObject.SetActive(false);
            controller.Set("isRed", isRed).Set("weaponRef", weapon).Set("bossCap", unit.GetComponent<BossSoftDamageCap>())
                .Set("secondPhaseName", isRed ? "Ares, God of Two Weapons" : "Zeus, God of Two Weapons")
                .Set("secondPhaseLoop", Sound(name + "Loop"))
                .Set("firstPhaseStuffPre", new List<GameObject> { first }).Set("firstPhaseStuff", new List<GameObject> { guard, stance })
                .Set("midPhaseStuff", new List<GameObject> { stance }).Set("secondPhaseStuffPre", new List<GameObject> { secondPre })
                .Set("secondPhaseStuff", new List<GameObject> { second });
            return Key(unit, isRed ? "dgr" : "dgb");
        }

        // Ares walks at the party and cleaves in a cone after a charge, slowed while he charges (DreekRedCleave); he
        // shields himself with a block that far hits wear down one by one and a close hit breaks at once, stunning him
        // (DreekBlockEffect); from half health he calls his hellhounds (SummonHellhounds); with both weapons he burns
        // what stands by him (CastOnFixedPeriod) and plants spears all over the field (BossSpearRain) that blow up when
        // lightning strikes them (DreekRedGroundSpearController). The god whose side won more of the last rounds
        // speaks first (DreekSplitOnVictory).
        private static IDreekBossController Ares(GameObject unit, GameObject first, GameObject guard, GameObject stance,
            GameObject secondPre, GameObject second, GameObject ult)
        {
            Chase(unit, 1.3f);
            GameObject fill = CleaveFill();
            Cleave(first, 2.5f, 1f, fill);
            Every(guard, 2, 12, 3, OnSelf(guard, guard.AddComponent<DreekBlockEffect>().Set("quantity", 6).Set("buffIcon", Art("buffDreekBlock"))
                .Set("breakSkill", Stunned(Child(guard, "Break")))
                .Set("audioDeflect", Sound("dreekDeflect")).Set("audioEnd", Sound("dreekBlockEnd"))));
            EntityController hound = Summoned("Hellhound", 10, 3f, new[] { "hound" }, s => Melee(Child(s, "Bite"), 1, 1.2f, 2, 1, 1.3f));
            Every(stance, 3, 14, 1, Hounds(stance, hound));
            Cleave(secondPre, 1.6f, 0.7f, fill);
            secondPre.AddComponent<CastOnFixedPeriod>().Set("ticksToCast", 90)
                .Set("nextSkill", OnSelf(secondPre, Area(secondPre, 2, TargetType.Enemy, false, Damage(secondPre, 2, 3, 4))));
            EntityController spear = Spear();
            Every(second, 2, 8, 3, second.AddComponent<CycleActivationSkill>()
                .Set("skills", new List<BaseSkill> { SpearRain(second, spear), Hounds(second, hound) }));

            GameObject opening = Child(unit, "Opening");
            opening.AddComponent<CastOnStartLego>().Set("initialDelay", 1f).Set("nextSkill", OnSelf(opening, opening.AddComponent<DreekSplitOnVictory>()
                .Set("redVictory", new List<EffectBase> { Speech(opening, "Dreek_FavourRed", new Color(0.9f, 0.2f, 0.15f)) })
                .Set("blueVictory", new List<EffectBase> { Speech(opening, "Dreek_FavourBlue", new Color(0.2f, 0.45f, 0.95f)) })
                .Set("draw", new List<EffectBase> { Speech(opening, "Dreek_FavourNone", Color.white) })));

            TargetKingSkill blink = ult.AddComponent<TargetKingSkill>().Set("effects", new List<EffectBase>
            {
                ult.AddComponent<InvokeAtTargetEffect>().Set("summonedEntityRef", Engine.MakeAsset(BlinkMark("BlinkMark", 0.5f)).GetComponent<EntityController>()),
            });
            return unit.AddComponent<DreekRedBossController>().Set("blinkSkill", blink).Set("stormSpearSkill", SpearRain(Child(ult, "Storm"), spear));
        }

        // A broken block leaves him stunned for a moment.
        private static TargetSelfLegoSkill Stunned(GameObject s) => OnSelf(s, s.AddComponent<StunEffect>().Set("durationBase", 3f).Set("buffIcon", Art("buffStun")));

        // The cleave: in reach of a foe he charges, then hits every foe in a cone before him.
        private static void Cleave(GameObject s, float cooldown, float delay, GameObject fill)
        {
            TargetAllInConeEffect cone = s.AddComponent<TargetAllInConeEffect>().Set("radius", 2.6f).Set("angle", 100f)
                .Set("effects", new List<EffectBase> { Damage(s, 6, 8, 10) });
            Every(s, 1, cooldown, 0.5f, OnClosest(s, 2.2f,
                s.AddComponent<DreekRedCleave>().Set("activationDelay", delay).Set("targetAllInCone", cone).Set("dreekRedCleaveFill", fill.GetComponent<DreekRedCleaveFill>()),
                s.AddComponent<FXEffect>().Set("vfx", fill).Set("aimAtTarget", true).Set("attach", true).Set("sfx", Sound("dreekCleave"))));
        }

        // The cleave's charge: a cone that fills, then shakes and fades.
        private static GameObject CleaveFill()
        {
            GameObject go = Engine.MakeAsset(new GameObject("CleaveFill"));
            SpriteRenderer cone = go.AddComponent<SpriteRenderer>();
            cone.sprite = Art("cleaveCone");
            go.AddComponent<DreekRedCleaveFill>().Set("fillRenderer", cone)
                .Set("fadeAndDie", go.AddComponent<FadeAndDie>().Set("waitExternalTrigger", true).Set("rendererFade", cone));
            return go;
        }

        // Ares' hellhounds come out around him.
        private static SummonHellhounds Hounds(GameObject s, EntityController hound)
        {
            GameObject go = Child(s, "Hellhounds");
            return go.AddComponent<SummonHellhounds>().Set("quantity", 4)
                .Set("invokeDirectional", go.AddComponent<InvokeDirectionalEffect>().Set("invokedEntityRef", hound));
        }

        private static BossSpearRain SpearRain(GameObject s, EntityController spear)
        {
            GameObject go = Child(s, "SpearRain");
            return go.AddComponent<BossSpearRain>().Set("borderMargin", new Vector2(1.5f, 1f)).Set("randomRange", new Vector2(0.5f, 0.5f))
                .Set("distBase", 4.5f).Set("invokeAtTargetEffect", go.AddComponent<InvokeAtTargetEffect>().Set("summonedEntityRef", spear));
        }

        // A spear of Ares stuck in the ground: after a while (or when lightning strikes near it) it flashes and blows
        // up around it. A cyclops can pull it out and throw it, as his boulders (CyclopsBoulderController).
        private static EntityController Spear()
        {
            GameObject go = Engine.MakeAsset(new GameObject("DreekSpear"));
            EntityController entity = go.AddComponent<EntityController>();
            entity.Type = EntityType.Skill;
            entity.Team = 2;
            entity.Tags = new List<string> { "dreekspear" };
            go.AddComponent<AttributeController>();
            go.AddComponent<Collider2D>().isTrigger = true;
            SpriteRenderer spear = Build.Add<SpriteRenderer>("Spear", go.transform);
            spear.sprite = Art("dreekSpear");
            spear.color = new Color(1f, 1f, 1f, 0.6f);
            go.AddComponent<SpearRiseAnim>().Set("spearRenderer", spear);
            SpriteRenderer fake = Build.Add<SpriteRenderer>("Fake", go.transform);
            fake.sprite = Art("dreekSpearPulled");
            fake.gameObject.SetActive(false);
            SpriteRenderer lightning = Build.Add<SpriteRenderer>("Lightning", go.transform);
            lightning.sprite = Art("lightning");
            lightning.color = new Color(1f, 1f, 0.6f, 0f);
            FlashingTween flashing = lightning.gameObject.AddComponent<FlashingTween>().Set("delay", 1.5f);
            flashing.enabled = false;
            go.AddComponent<FadeAndDie>().Set("waitExternalTrigger", true).Set("rendererFade", spear);
            CyclopsBoulderController boulder = go.AddComponent<CyclopsBoulderController>().Set("autoTriggerTimer", 4f)
                .Set("endingSkill", OnSelf(go, go.AddComponent<LightningChargeGroundSpear>().Set("radius", 0.3f)));
            boulder.EntityController = entity;
            boulder.SpriteRenderer = spear;
            boulder.IsRock = false;
            go.AddComponent<DreekRedGroundSpearController>().Set("boulderController", boulder).Set("spearRenderer", spear)
                .Set("fakeRenderer", fake).Set("lightningColor", lightning).Set("flashingTween", flashing)
                .Set("nextSkill", OnSelf(go, Area(go, 1.5f, TargetType.Enemy, false, Damage(go, 5, 6, 7))));
            return entity;
        }

        // Zeus keeps to the arena's edge, turning back from whoever comes close (EdgeMovement); he shoots bolts and jumps to
        // the opposite edge (DreekBlueTeleportDecider); from half health he sets a storm cloud over the middle of the arena
        // that strikes foes at random (InvokeAtPositionSkill, CastOnRandomPeriod); his lightning sets off Ares' spears
        // (LightningChargeGroundSpear). His ultimate jumps and rains a storm of strikes (TargetXRandomSkill).
        private static IDreekBossController Zeus(GameObject unit, GameObject first, GameObject guard, GameObject stance,
            GameObject secondPre, GameObject second, GameObject ult)
        {
            EdgeMovement edge = Child(unit, "Edge").AddComponent<EdgeMovement>();
            Shoot(first, 1, 1.6f, 8, 0.4f, Damage(first, 4, 5, 6));
            GameObject mark = BlinkMark("TeleportMark", 0.4f, edge.gameObject.AddComponent<DreekBossBlueResetMovement>().Set("edgeMovement", edge));
            Template(unit, mark);
            mark.AddComponent<FlipToPreselectedTarget>().Set("entity", unit.GetComponent<EntityController>());
            Every(guard, 2, 8, 4, Teleport(guard, edge, mark));
            GameObject strike = Strike();
            Every(stance, 3, 12, 0.5f, stance.AddComponent<InvokeAtPositionSkill>().Set("invokePosition", new Vector2(0, 0.1f))
                .Set("invokeAtTarget", stance.AddComponent<InvokeAtTargetEffect>().Set("summonedEntityRef", StormCloud(strike))));
            Shoot(secondPre, 1, 1.1f, 8, 0.5f, Damage(secondPre, 5, 6, 7));
            Every(secondPre, 2, 8, 4, Teleport(Child(secondPre, "Teleport"), edge, mark));
            Every(second, 3, 8, 0.5f, second.AddComponent<InvokeAtPositionSkill>().Set("invokePosition", new Vector2(0, 0.1f))
                .Set("invokeAtTarget", second.AddComponent<InvokeAtTargetEffect>().Set("summonedEntityRef", StormCloud(strike))));

            TargetXRandomSkill storm = ult.AddComponent<TargetXRandomSkill>().Set("targetType", TargetType.Enemy).Set("targetCount", 1)
                .Set("effects", new List<EffectBase> { ult.AddComponent<InvokeAtTargetEffect>().Set("summonedEntityRef", strike.GetComponent<EntityController>()) });
            return unit.AddComponent<DreekBlueBossController>().Set("blinkSkill", Teleport(Child(ult, "Jump"), edge, mark)).Set("corgiStormSkill", storm);
        }

        private static DreekBlueTeleportDecider Teleport(GameObject s, EdgeMovement edge, GameObject mark)
            => s.AddComponent<DreekBlueTeleportDecider>().Set("edgeMovement", edge).Set("effectBase", s.AddComponent<FXEffect>().Set("sfx", Sound("zeusJump")))
                .Set("invokeAtTarget", s.AddComponent<InvokeAtTargetEffect>().Set("summonedEntityRef", mark.GetComponent<EntityController>()));

        // Where a god is about to land: a circle fills, then the god (the mark's owner) stands in it.
        private static GameObject BlinkMark(string name, float charge, params EffectBase[] after)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<EntityController>().Type = EntityType.Skill;
            go.AddComponent<AttributeController>();
            TargetOwnerEntity land = go.AddComponent<TargetOwnerEntity>()
                .Set("effects", new List<EffectBase> { go.AddComponent<TeleportEntityToSelf>() }.Concat(after).ToList());
            ChargeCircle(go, charge, land);
            return go;
        }

        // A charging circle (FillCircleEntity): dark while it charges, then it flashes, fades and casts its skill.
        private static void ChargeCircle(GameObject go, float charge, BaseSkill next)
        {
            Image bright = Build.UI<Image>("Bright", go.transform);
            Image dark = Build.UI<Image>("Dark", go.transform);
            go.AddComponent<FadeAndDieImage>().Set("renderer", bright).Set("renderersExtra", new List<Image> { dark }).Set("waitExternalTrigger", true);
            go.AddComponent<FillCircleEntity>().Set("chargeDelay", charge).Set("brightFill", bright).Set("darkFill", dark).Set("nextSkill", next);
        }

        // A lightning strike of Zeus: it charges on the ground, then hurts the foes there and sets off Ares' spears.
        private static GameObject Strike()
        {
            GameObject go = Engine.MakeAsset(new GameObject("LightningStrike"));
            EntityController entity = go.AddComponent<EntityController>();
            entity.Type = EntityType.Skill;
            entity.Team = 2;
            go.AddComponent<AttributeController>();
            ChargeCircle(go, 1f, OnSelf(go, Area(go, 1.5f, TargetType.Enemy, false, Damage(go, 4, 5, 6)),
                go.AddComponent<LightningChargeGroundSpear>().Set("radius", 2f)));
            return go;
        }

        // Zeus' storm cloud: for a while it strikes a random foe now and then.
        private static EntityController StormCloud(GameObject strike)
        {
            GameObject go = Engine.MakeAsset(new GameObject("StormCloud"));
            EntityController entity = go.AddComponent<EntityController>();
            entity.Type = EntityType.Skill;
            entity.Team = 2;
            go.AddComponent<AttributeController>();
            SpriteRenderer cloud = go.AddComponent<SpriteRenderer>();
            cloud.sprite = Art("stormCloud");
            go.AddComponent<CastOnRandomPeriod>().Set("refreshRateMin", 1.5f).Set("refreshRateMax", 3f)
                .Set("nextSkill", go.AddComponent<TargetXRandomSkill>().Set("targetType", TargetType.Enemy).Set("targetCount", 1)
                    .Set("effects", new List<EffectBase> { go.AddComponent<InvokeAtTargetEffect>().Set("summonedEntityRef", strike.GetComponent<EntityController>()) }));
            go.AddComponent<FadeAndDie>().Set("holdTime", 8f).Set("dieTime", 9f).Set("rendererFade", cloud);
            return entity;
        }

        private static FloatingTextEffect Speech(GameObject s, string key, Color color)
            => s.AddComponent<FloatingTextEffect>().Set("textContent", key).Set("textColor", color).Set("textLifetime", 3f);

        // A Dreek mage (the Dreek's waves): it takes the devotion of the side of the arena it stands on (DreekArenaBuffNana)
        // and casts by it: a plain bolt in the middle, a burning one on Ares' side, a freezing one on Zeus' side
        // (DreekMageSplitter); crossing to another side it takes that god's colour (ChangeColorEffect).
        private static EnemyKeyPair DreekMage()
        {
            return Enemy("DreekMage", new[] { "dm" }, 14, 1.8f, 4f, Atts(), new[] { "caster" }, u =>
            {
                GameObject devotion = Child(u, "Devotion");
                devotion.AddComponent<CastOnStartLego>().Set("nextSkill", OnSelf(devotion, devotion.AddComponent<DreekArenaBuffNana>()
                    .Set("blankSprite", Art("devotionNone")).Set("redSprite", Art("devotionRed")).Set("blueSprite", Art("devotionBlue"))));
                GameObject s = Child(u, "Spell");
                GameObject blank = Child(s, "Bolt"), red = Child(s, "Fire"), blue = Child(s, "Ice");
                s.AddComponent<WickedCustomScripts.DreekMageSplitter>().Set("Priority", 1)
                    .Set("blankSkill", Shoot(blank, -1, 1.8f, 6, 0.3f, Damage(blank, 2, 3, 4)))
                    .Set("redSkill", Shoot(red, -1, 1.8f, 6, 0.3f, Damage(red, 2, 3, 4), Dot(red, "Burn", 1, 3)))
                    .Set("blueSkill", Shoot(blue, -1, 1.8f, 6, 0.3f, Damage(blue, 1, 2, 3), Frost(blue, 25)))
                    .Set("changeBlankSkill", Turn(s, "Neutral", Color.white)).Set("changeRedSkill", Turn(s, "Red", new Color(0.9f, 0.2f, 0.15f)))
                    .Set("changeBlueSkill", Turn(s, "Blue", new Color(0.2f, 0.45f, 0.95f)));
            });
        }

        private static TargetSelfLegoSkill Turn(GameObject s, string side, Color color)
        {
            GameObject go = Child(s, "Turn" + side);
            return OnSelf(go, go.AddComponent<ChangeColorEffect>().Set("color", color));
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
