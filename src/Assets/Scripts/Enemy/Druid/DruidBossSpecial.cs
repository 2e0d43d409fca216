/*
 * Runs the druid boss's one-time second phase. Awake hooks TriggerTransformation into the boss's
 * pre-damage pipeline. The first hit that would bring health down to half or below instead sets up
 * phase 2 and is zeroed. That hit adds the "phase2" tag, applies Barkskin, root and disarm buffs,
 * starts the boss music moment, enables the mass-summon objects, and starts Transformation.
 * Transformation freezes the boss in a casting pose for stopDelay seconds. It then clears debuffs,
 * shows a floating "Cleanse!" text, activates the cleanse effect on the boss, and restores the
 * normal weapon, animation and facing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Audio;
using FM.FloatingText;
using BRAVETOR.Tweens;
using Lean.Localization;
using UnityEngine;

public class DruidBossSpecial : MonoBehaviour {
    /// <summary>
    /// The length of the transformation. Barkskin, root and the cast pose use it directly, and
    /// disarm lasts one second longer.
    /// </summary>
    [SerializeField] private float stopDelay = 7;

    [SerializeField] private AudioClip audioSpawn;
    [SerializeField] private AudioClip audioCastStart;
    [SerializeField] private AudioClip audioCastLoop;
    [SerializeField] private AudioSource loopSource;
    
    [SerializeField] private Sprite buffIcon;

    [SerializeField] private Sprite bodyLvl2;
    [SerializeField] private SpriteRenderer bodyRenderer;
    [SerializeField] private Sprite faceLvl2;
    [SerializeField] private SpriteRenderer faceRenderer;

    [SerializeField] private SpriteRenderer weaponRenderer;
    [SerializeField] private Animator bodyAnimator;
    [SerializeField] private TweenFloaty weaponTween;

    [SerializeField] private List<GameObject> massSummonSkill;

    [SerializeField] private FXEffect cleanseEffect;

    private Health bossHealth;
    private BuffController buffController;
    private GraphicsContainer graphicsContainer;
    private EntityController entityController;

    /// <summary>
    /// Set once the transformation has fired, so it can never fire twice.
    /// </summary>
    private bool flag;

    private void Awake() {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        bossHealth = gameObject.GetComponentPlugged<Health>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();

        // Registers the handler paired with the value -1. The returned payload replaces the
        // incoming one before damage is applied.
        bossHealth.OnBeforeDamageDealt += new ValueTuple<int, Func<DamagePayload, DamagePayload>>(-1, TriggerTransformation);
    }

    private void Start()
    {
        SoundManager.Play(audioSpawn, AudioVolumes.EffectVolume);
    }

    private DamagePayload TriggerTransformation(DamagePayload payload) {
        // With max 1000 and current 600, a 150 hit leaves 450, which is at or below 500, so the
        // transformation fires. A 50 hit leaves 550, which passes through unchanged.
        if (flag || bossHealth.GetCurrent() - payload.Value > bossHealth.GetMax() * 0.5f) {
            return payload;
        }

        flag = true;
        entityController.Tags.Add("phase2");
        // Health is set explicitly here, and the triggering hit is zeroed below, so this call
        // decides the boss's health at the phase change.
        bossHealth.SetCurrent(0.5f);

        buffController.ReceiveBuff(new BarkskinBuff(99, stopDelay, buffIcon, "Barkskin"), null);
        buffController.ReceiveBuff(new RootBuff { Duration = stopDelay, HardStop = true }, null);
        // Disarm outlasts the root by one second, so the boss cannot attack right as it is
        // released.
        buffController.ReceiveBuff(new DisarmBuff { Duration = stopDelay + 1 }, null);

        StartCoroutine(Transformation());

        BossTrackController.Instance.PlayMoment();

        foreach (var ability in massSummonSkill) {
            ability.SetActive(true);
        }

        // The hit that triggers the transformation does no damage.
        payload.Value = 0f;
        return payload;
    }

    private IEnumerator Transformation() {
        bodyRenderer.sprite = bodyLvl2;
        bodyRenderer.transform.localPosition = new Vector3(0, 0.15f, 0);
        // The body is reset before the cast pose begins, and the animator is disabled below so
        // that it cannot override the swapped sprites and positions.
        bodyRenderer.transform.right = Vector3.zero;
        faceRenderer.sprite = faceLvl2;

        weaponTween.Stop();
        weaponRenderer.flipY = true;
        weaponRenderer.transform.localPosition = new Vector3(1f, 1.5f, 0);
        bodyAnimator.enabled = false;

        graphicsContainer.CanLookAtTarget = false;

        SoundManager.Play(audioCastStart, AudioVolumes.EffectVolume);
        
        yield return new WaitForSeconds(stopDelay);
        // This runs after stopDelay, when the Barkskin and root buffs have had their full
        // duration.
        buffController.ClearDebuffs(false);
        FMFloatingTextSpawner.Instance.Spawn(new FloatingTextInfo {
            Color = graphicsContainer.MainColor,
            Lifetime = 2.0f,
            Speed = 1.0f,
            Size = 6,
            Text = LeanLocalization.GetTranslationText("Cleanse!"),
            Position = transform.position + Vector3.up
        });
        
        // The boss is both the target and the owner of its own cleanse effect.
        cleanseEffect.Activate(entityController, entityController, entityController.gameObject);
        SoundManager.Play(audioCastStart, AudioVolumes.EffectVolume);


        weaponRenderer.flipY = false;
        weaponRenderer.transform.localPosition = new Vector3(1f, -0.5f, 0);
        weaponTween.Activate();
        bodyAnimator.enabled = true;

        graphicsContainer.CanLookAtTarget = true;
    }
}
