/*
 * Applies its effects to every unit found around the object at the end of each wave, and
 * optionally once on Start. Subscription to CombatSpawner.OnEndWave is managed by Start, OnEnable
 * and OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveTriggerSkill : MonoBehaviour
{
    [SerializeField]
    private List<EffectBase> effects;
    [SerializeField]
    private GameObject fx;
    [SerializeField]
    private AudioClip sfx;
    [SerializeField]
    private bool castOnStart;

    EntityController entity;
    AttributeController attributeController;
    private bool started;

    private void Awake()
    {
        // The controllers may sit on this object, on a parent or on a child.
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start()
    {
        started = true;
        CombatSpawner.Instance.OnEndWave += TriggerEffects;
        if (castOnStart)
        {
            TriggerEffects();
        }
    }

    private void OnEnable()
    {
        // OnEnable runs before Start on first activation, so subscribing here only after Start
        // avoids a double subscription; later re-enables subscribe again.
        if (started) CombatSpawner.Instance.OnEndWave += TriggerEffects;
    }

    void OnDisable()
    {
        CombatSpawner.Instance.OnEndWave -= TriggerEffects;
    }

    [ContextMenu("Trigger")]
    void TriggerEffects()
    {
        List<EntityController> units;  
        // The search uses radius 99; when it fails nothing happens, not even the sound.
        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, 99, out units, entity.Team, true, false))
            return;
        
        foreach (var target in units)
        {
            foreach (var effect in effects)
            {
                // Attributes are reloaded before each activation, for every target and every
                // effect.
                effect.LoadAttributes(attributeController);
                effect.Activate(target, entity, gameObject);
            }

            if (fx)
            {
                Instantiate(fx, target.transform);
            }
        }

        if (sfx)
        {
            // The sound plays once per trigger at 30% of the effect volume.
            Audio.SoundManager.Play(sfx, 0.3f * AudioVolumes.EffectVolume);
        }
    }
}
