/*
 * Deals area damage in repeated pulses after it spawns. Start loads attributes into every effect
 * and plays the spawn sound, then starts DelayedRepeater. Each pulse waits, spawns VFX and sound,
 * and applies every effect to every unit the radius query returns. After the last pulse, any snow
 * particles are detached to fade out on their own, and FadeAndDie is triggered.
 */
using System.Collections;
using System.Collections.Generic;
using Audio;
using BRAVETOR.Utilities;
using UnityEngine;

public class DelayedDamageRepeating : MonoBehaviour {
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] private int damageInstances = 2;
    [SerializeField] private float delay = 2f;
    [SerializeField] private float radius = 1;
    [SerializeField] private bool screenShake = true;

    [SerializeField] private GameObject damageVFX;
    [SerializeField] private FadeAndDie dieAtEnd;
    [SerializeField] private bool skipFirst;
    /// <summary>
    /// A negative value means the first pulse waits the normal delay, like every other pulse.
    /// </summary>
    [SerializeField] private float firstDelay = -1;
    [SerializeField] protected AudioClip SoundFX;
    [Range(0, 1)] [SerializeField] protected float SoundFXVolume = 1f;
    [SerializeField] private AudioClip damageFX;
    [Range(0f, 1f)] [SerializeField] private float damageFXVolume = 1f;
    [SerializeField] private ParticleSystem snowParticles;
    private AttributeController attributeController;
    private EntityController entity;

    private void Awake() {
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start() {
        foreach (var effect in effects) {
            // Attributes are loaded once here, so every pulse uses the same values.
            effect.LoadAttributes(attributeController);
        }

        if (SoundFX)
        {
            SoundManager.Play(SoundFX, SoundFXVolume * AudioVolumes.EffectVolume);
        }
        
        StartCoroutine(DelayedRepeater());
    }

    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    private IEnumerator DelayedRepeater() {
        for (int i = 0; i < damageInstances; i++) {
            // With damageInstances 2 and delay 2, pulses land at 2s and 4s. With firstDelay 0.5
            // they land at 0.5s and 2.5s.
            if (firstDelay >= 0 && i == 0) {
                yield return new WaitForSeconds(firstDelay);
            } else {
                yield return new WaitForSeconds(delay);
            }
            if (damageVFX) {
                // The VFX is parented to this object, so it moves and dies with it.
                Instantiate(damageVFX, transform).gameObject.SetActive(true);
            }

            if (damageFX)
            {
                SoundManager.Play(damageFX, damageFXVolume * AudioVolumes.EffectVolume);
            }
            DealDamage();
        }

        if (snowParticles) {
            // Stops new emission and unparents the particle system, so particles already emitted
            // can finish instead of vanishing with this object. Turning looping off lets the
            // system end once they are gone.
            var snowEmissionModule = snowParticles.emission;
            snowEmissionModule.rateOverTime = 0f;
            snowParticles.transform.SetParent(null);
            var snowMainModule = snowParticles.main;
            snowMainModule.loop = false;

        }
        
        if (dieAtEnd) {
            dieAtEnd.Activate();
        }
    }

    private void DealDamage() {
        if (screenShake) {
            HelperExtras.Shake(1, 1f, 0.2f);
        }

        // The owner's team is passed to the query. A false result means there are no units to hit,
        // so the pulse ends after the screen shake.
        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, radius, out var allUnitsInRadius, entity.Team)){
            return;
        }

        foreach (var target in allUnitsInRadius) {
            foreach (var effect in effects) {
                // Every effect is applied to every target, with this object's entity as the owner
                // and this GameObject as the activator.
                effect.Activate(target, entity, gameObject);
            }
        }
    }
}
