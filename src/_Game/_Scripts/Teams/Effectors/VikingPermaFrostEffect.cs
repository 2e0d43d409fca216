/*
 * Applies its sub-effects to each target at most once per wave: affected targets are remembered
 * until the spawner's end-of-wave event clears the list. A sound accompanies the hits, at most
 * once every five seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using Audio;

public class VikingPermaFrostEffect : EffectBase
{
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [Range(0f, 1f)]
    [SerializeField] private float soundFXVolume = 1f;
    [SerializeField] private AudioClip soundFX;
    private List<EntityController> alreadyAffected = new List<EntityController>();
    private float cooldownAudio = 0f;
    private void Start()
    {
        CombatSpawner.Instance.OnEndWave += Clear;
    }
    private void OnDestroy()
    {
        CombatSpawner.Instance.OnEndWave -= Clear;
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (target == null || alreadyAffected.Contains(target)) return;
        alreadyAffected.Add(target);
        // Example: a hit at time 10 plays the sound and blocks it until after 15; hits up to and
        // including 15 are silent.
        if (soundFX != null && Time.time > cooldownAudio)
        {
            cooldownAudio = Time.time + 5f;
            // Volume is scaled by the global effect volume.
            SoundManager.Play(soundFX, soundFXVolume * AudioVolumes.EffectVolume, false);
        }
        foreach (EffectBase effect in effects)
        {
            effect.Activate(target, owner, activator);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach (EffectBase effect in effects)
        {
            effect.LoadAttributes(attributeController);
        }
    }

    private void Clear()
    {
        alreadyAffected.Clear();
    }
}
