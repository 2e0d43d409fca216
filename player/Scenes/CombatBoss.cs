// The bosses' parts of the combat scene, as each zone's combat scene holds them: in every fight the boss bars
// (BossHPManager, whose bars the bosses' HealthBarBoss request) and the boss music (BossTrackController, which leaves
// unless the fight is a boss fight, and plays a boss's phase change, PlayMoment); then the zone's own parts: the
// Frost bonfires and snow (BonfireManager, BitterColdManager), the Deep oxygen and its corals (OxygenMeter,
// KrakenBlackoutMap), and the Dreek gods' floor, score and blessings (DreekDevotionFloor, DreekGodScore,
// DreekBlessSkillsController, the King's devotion aura). Also the Dreek score of the shop (DreekShopScore).
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WickedCustomScripts;

namespace Player
{
    internal static partial class Scenes
    {
        static partial void CombatBoss(Transform root)
        {
            Transform hud = Build.UI<Canvas>("BossHUD", root).transform;
            BossBars(hud);
            // The fight's music, which the boss music stops (BossTrackController reaches it as MonoSingleton<MusicManager>).
            Build.Obj("Music", root, typeof(AudioSource), typeof(Audio.MusicManager));
            BossTrack(root);
            switch (CombatManager.Instance && CombatManager.Instance.Zone ? CombatManager.Instance.Zone.zoneId : ZoneId.Noone)
            {
                case ZoneId.Frost:
                    Bonfires(root);
                    break;
                case ZoneId.Deep:
                    Oxygen(root, hud);
                    break;
                case ZoneId.Dreek:
                    DreekArena(root, hud);
                    break;
            }
        }

        // The main bar (one boss, or the first god) and two mini bars (a second boss), hidden until a boss asks.
        private static void BossBars(Transform hud)
        {
            GameObject manager = Build.UI("BossBars", hud, typeof(BossHPManager));
            manager.GetComponent<BossHPManager>().Set("mainBar", BossBar(manager.transform, "MainBar"))
                .Set("miniBars", new List<BossHPAux> { BossBar(manager.transform, "MiniBar1"), BossBar(manager.transform, "MiniBar2") });
        }

        private static BossHPAux BossBar(Transform parent, string name)
        {
            GameObject bar = Build.UI(name, parent, typeof(BossHPAux));
            Image fill = Build.UI<Image>("Fill", bar.transform);
            bar.SetActive(false);
            return bar.GetComponent<BossHPAux>().Set("barFill", fill).Set("text1", Build.Text("Name", bar.transform))
                .Set("text2", Build.Text("Shadow", bar.transform));
        }

        // The boss music: a loop before the boss, its entrance and first loop, and the moment and second loop of a phase change.
        private static void BossTrack(Transform root)
        {
            GameObject track = Build.Obj("BossTrack", root, typeof(BossTrackController));
            track.GetComponent<BossTrackController>().Set("entranceAudio", Clip("bossEntrance")).Set("momentAudio", Clip("bossMoment"))
                .Set("preLoopAudio", Clip("bossPreLoop")).Set("firstLoopAudio", Clip("bossLoop1")).Set("secondLoopAudio", Clip("bossLoop2"))
                .Set("audioSourceLoop", Build.Add<AudioSource>("Loop", track.transform))
                .Set("audioSourceLoopSecond", Build.Add<AudioSource>("LoopSecond", track.transform))
                .Set("audioSourceEffects", Build.Add<AudioSource>("Effects", track.transform));
        }

        // Frost: four bonfires, one lit at a time (the next one after each wave), whose warmth thaws the party and keeps the
        // frost off it for a while (RemoveFrostbiteEffect); and the snow.
        private static void Bonfires(Transform root)
        {
            Vector2[] spots = { new Vector2(-5, 2.5f), new Vector2(5, 2.5f), new Vector2(-5, -2.5f), new Vector2(5, -2.5f) };
            GameObject manager = Build.Obj("Bonfires", root, typeof(BonfireManager));
            manager.GetComponent<BonfireManager>().Bonfires = spots.Select((spot, i) => Bonfire(manager.transform, "Bonfire" + i, spot)).ToArray();
            GameObject snow = Build.Obj("BitterCold", root, typeof(BitterColdManager), typeof(ParticleSystem));
            snow.GetComponent<BitterColdManager>().Set("snow", snow.GetComponent<ParticleSystem>());
        }

        private static BonfireBehaviour Bonfire(Transform parent, string name, Vector2 position)
        {
            GameObject go = Build.Obj(name, parent, typeof(SpriteRenderer), typeof(Animator));
            go.transform.position = position;
            go.GetComponent<SpriteRenderer>().sprite = Blank("bonfireLit");
            go.AddComponent<EntityController>().Team = Team.Player;
            go.AddComponent<AttributeController>();
            GameObject light = Build.Add<SpriteRenderer>("Light", go.transform).gameObject;
            light.SetActive(false);
            AuraEmitter warmth = go.AddComponent<AuraEmitter>().Set("radius", 1.5f).Set("refreshRate", 1f).Set("startsOn", false)
                .Set("targetsAllies", true).Set("targetsEnemies", false)
                .Set("auraEffects", new List<EffectBase> { go.AddComponent<RemoveFrostbiteEffect>().Set("soundFX", Clip("warmth")).Set("protectionSprite", Blank("buffWarmth")) });
            return go.AddComponent<BonfireBehaviour>().Set("animator", go.GetComponent<Animator>()).Set("aura", warmth).Set("light", light)
                .Set("offSprite", Blank("bonfireOff")).Set("renderer", go.GetComponent<SpriteRenderer>())
                .Set("onSoundFX", Clip("bonfireOn")).Set("offSoundFX", Clip("bonfireOff"));
        }

        // Deep: the King's oxygen runs out over time and then the water hurts the party, more the longer it lasts; the
        // corals give it back to whoever stands by them. The sea floor goes black in the Kraken's blackout.
        private static void Oxygen(Transform root, Transform hud)
        {
            GameObject meter = Build.Obj("Oxygen", root, typeof(AttributeController));
            GameObject drowning = Build.Obj("Drowning", meter.transform);
            EntityController water = drowning.AddComponent<EntityController>();
            water.Team = 2;
            AuraEmitter damage = drowning.AddComponent<AuraEmitter>().Set("radius", 30f).Set("refreshRate", 1f).Set("startsOn", false)
                .Set("auraEffects", new List<EffectBase> { drowning.AddComponent<DamageReworkEffect>().Set("damage", new List<float> { 1, 2, 3, 4, 5, 6 }) });
            CanvasGroup ui = Build.UI<CanvasGroup>("OxygenMeter", hud);
            SpriteRenderer bubble = Build.Add<SpriteRenderer>("KingBubble", meter.transform);
            bubble.sprite = Blank("bubble");
            meter.AddComponent<OxygenMeter>().Set("damageAura", damage).Set("textRenderer", Build.Text("Text", ui.transform, "100%"))
                .Set("kingBuble", bubble);

            Vector2[] spots = { new Vector2(-6, -3), new Vector2(6, -3), new Vector2(0, 4) };
            AuraEmitter[] corals = spots.Select((spot, i) => Coral(root, hud, "Coral" + i, spot)).ToArray();
            GameObject floor = Build.Obj("SeaFloor", root, typeof(SpriteRenderer), typeof(ParticleSystem), typeof(KrakenBlackoutMap));
            floor.GetComponent<SpriteRenderer>().sprite = Blank("seaFloor");
            floor.GetComponent<KrakenBlackoutMap>().Set("bubbles", floor.GetComponent<ParticleSystem>()).Set("corals", corals).Set("ui", ui)
                .Set("combatUI", hud.gameObject.AddComponent<CanvasGroup>())
                .Set("spriteRenderers", new List<SpriteRenderer> { floor.GetComponent<SpriteRenderer>() });
        }

        private static AuraEmitter Coral(Transform root, Transform hud, string name, Vector2 position)
        {
            GameObject go = Build.Obj(name, root, typeof(SpriteRenderer));
            go.transform.position = position;
            go.GetComponent<SpriteRenderer>().sprite = Blank("coral");
            go.AddComponent<EntityController>().Team = Team.Player;
            CanvasGroup bar = Build.UI<CanvasGroup>(name + "Air", hud);
            bar.alpha = 0;
            OxygenDispenser air = go.AddComponent<OxygenDispenser>().Set("barGroup", bar).Set("barImage", Build.UI<Image>("Fill", bar.transform))
                .Set("sfx", Clip("bubbles"));
            return go.AddComponent<AuraEmitter>().Set("radius", 1.5f).Set("refreshRate", 0.3f).Set("targetsAllies", true)
                .Set("targetsEnemies", false).Set("auraEffects", new List<EffectBase> { air });
        }

        // Dreek: the floor takes the colour of the god the fight's kills favour; the King's aura says whose side he stands
        // on (left red, right blue, the middle neither) and each kill scores for that god; the end of a fight scores
        // the round (DreekGodScore → DreekProgressController.ScorePoint); the blessings won go to the casters of the sides.
        // The floor lights up the side the King stands on (DreekHighlights).
        private static void DreekArena(Transform root, Transform hud)
        {
            GameObject floor = Build.Obj("DevotionFloor", root, typeof(SpriteRenderer), typeof(DreekDevotionFloor));
            SpriteRenderer glow = Build.Add<SpriteRenderer>("Glow", floor.transform);
            glow.gameObject.AddComponent<ChangeAlphaBasedOnDevotion>().Set("background", glow);
            floor.GetComponent<DreekDevotionFloor>().Set("spriteRenderer", floor.GetComponent<SpriteRenderer>())
                .Set("colors", Enumerable.Range(0, 11).Select(i => new Color(0.2f + 0.08f * i, 0.4f - 0.015f * i, 1f - 0.08f * i)).ToList());

            GameObject score = Build.UI("GodScore", hud, typeof(DreekGodScore));
            score.GetComponent<DreekGodScore>().Set("redScoreText", Build.Text("Red", score.transform, "00"))
                .Set("blueScoreText", Build.Text("Blue", score.transform, "00"))
                .Set("redSpeechPivot", Build.UI("RedPivot", score.transform).transform).Set("blueSpeechPivot", Build.UI("BluePivot", score.transform).transform)
                .Set("redBallonImage", Balloon(score.transform, "RedBalloon")).Set("blueBallonImage", Balloon(score.transform, "BlueBalloon"));

            GameObject blessings = Build.Obj("Blessings", root, typeof(DreekBlessSkillsController));
            blessings.GetComponent<DreekBlessSkillsController>().Set("allyCaster", Caster(blessings.transform, "AllyCaster", Team.Player))
                .Set("enemyCaster", Caster(blessings.transform, "EnemyCaster", 2));

            GameObject altar = Build.Obj("Altar", root, typeof(EntityController), typeof(AttributeController));
            TargetKingSkill devotion = altar.AddComponent<TargetKingSkill>().Set("effects", new List<EffectBase>
            {
                altar.AddComponent<DreekArenaBuffKing>().Set("blankSprite", Blank("devotionNone")).Set("redSprite", Blank("devotionRed"))
                    .Set("blueSprite", Blank("devotionBlue")),
            });
            // At once: the floor's highlights listen to the King's aura from their third frame on (DreekHighlights).
            altar.AddComponent<CastOnStartLego>().Set("initialDelay", 0f).Set("nextSkill", devotion);

            // The floor's highlight of the side the King stands on (not in the gods' fight).
            GameObject highlights = Build.Obj("Highlights", root, typeof(DreekHighlights));
            highlights.GetComponent<DreekHighlights>().Set("neutralHighlight", Highlight(highlights.transform, "Neutral"))
                .Set("redHighlight", Highlight(highlights.transform, "Red")).Set("blueHighlight", Highlight(highlights.transform, "Blue"));
        }

        private static SpriteRenderer Highlight(Transform parent, string side)
        {
            SpriteRenderer highlight = Build.Add<SpriteRenderer>(side, parent);
            highlight.sprite = Blank("highlight" + side);
            highlight.gameObject.SetActive(false);
            return highlight;
        }

        private static Image Balloon(Transform parent, string name)
        {
            Image balloon = Build.UI<Image>(name, parent);
            Build.Text("Text", balloon.transform);
            balloon.gameObject.AddComponent<QuiverObjectEffect>().Set("quiverTransform", balloon.transform);
            return balloon;
        }

        // The shop's Dreek score (it leaves outside Dreek): the round's red x blue score, each god's blessing this round and
        // last (slot 0 and 1, lit for the side that won it, its tooltip the blessing's), and the gods' speech balloons.
        static partial void ShopDreek(Transform canvas)
        {
            GameObject score = Build.UI("DreekScore", canvas, typeof(DreekShopScore));
            List<Image> redSlots = GodSlots(score.transform, "Red"), blueSlots = GodSlots(score.transform, "Blue");
            score.GetComponent<DreekShopScore>().Set("text", Build.Text("Score", score.transform))
                .Set("activeSlotArt", Blank("blessSlotActive")).Set("inactiveSlotArt", Blank("blessSlot"))
                .Set("activeSlotColor", Color.white).Set("inactiveSlotColor", new Color(0.4f, 0.4f, 0.4f))
                .Set("redGodSlots", redSlots).Set("redGodIcons", redSlots.Select(slot => slot.GetComponentsInChildren<Image>(true).Last()).ToList())
                .Set("blueGodSlots", blueSlots).Set("blueGodIcons", blueSlots.Select(slot => slot.GetComponentsInChildren<Image>(true).Last()).ToList())
                .Set("redBallon", SpeechBalloon(score.transform, "RedBalloon")).Set("blueBallon", SpeechBalloon(score.transform, "BlueBalloon"));
        }

        // A god's two blessing slots: this round's, and last round's (shown once there was one).
        private static List<Image> GodSlots(Transform parent, string god)
        {
            return Enumerable.Range(0, 2).Select(i =>
            {
                Image slot = Build.UI<Image>(god + "Bless" + i, parent);
                slot.sprite = Blank("blessSlot");
                slot.gameObject.AddComponent<DreekBlessTooltip>();
                Build.UI<Image>("Icon", slot.transform);
                slot.gameObject.SetActive(i == 0);
                return slot;
            }).ToList();
        }

        private static DreekScoreSpeechBalloon SpeechBalloon(Transform parent, string name)
        {
            GameObject balloon = Build.UI(name, parent, typeof(Image), typeof(DreekScoreSpeechBalloon));
            Build.Text("Text", balloon.transform);
            balloon.SetActive(false);
            return balloon.GetComponent<DreekScoreSpeechBalloon>();
        }

        // A side's caster: the blessings given to that side are its skills; it stands outside the fight.
        private static Transform Caster(Transform parent, string name, int team)
        {
            GameObject go = Build.Obj(name, parent, typeof(EntityController), typeof(AttributeController), typeof(SkillController));
            go.GetComponent<EntityController>().Team = team;
            return go.transform;
        }
    }
}
