/*
 * Splits one activation between two effect lists depending on whether the target is on the owner's
 * team, then plays that side's clip at half the effect volume. LoadAttributes must reach every
 * effect in both lists, since which list fires is only decided later, per target.
 */
using System.Collections.Generic;
using Audio;
using UnityEngine;
using UnityEngine.Serialization;

public class SplitEffect : EffectBase
{
    [FormerlySerializedAs("alliedEffects")] [SerializeField] public List<EffectBase> AlliedEffects;
    [FormerlySerializedAs("alliedSFX")] [SerializeField] public AudioClip           AlliedSFX;
    [FormerlySerializedAs("enemyEffects")] [SerializeField] public List<EffectBase> EnemyEffects;
    [FormerlySerializedAs("enemySFX")] [SerializeField]  public AudioClip          EnemySFX;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // A missing target runs nothing and plays no sound.
        if (!target)
        {
            return;
        }

        // A target on the owner's team, including the owner itself, takes the allied list and
        // clip; every other target takes the enemy list. owner must be non-null because its Team
        // is read.
        if (target.Team == owner.Team)
        {
            foreach (var effect in AlliedEffects)
            {
                effect.Activate(target, owner, activator);
            }

            SoundManager.Play(AlliedSFX, 0.5f * AudioVolumes.EffectVolume);

            return;
        }

        foreach (var effect in EnemyEffects)
        {
            effect.Activate(target, owner, activator);
        }

        SoundManager.Play(EnemySFX, 0.5f * AudioVolumes.EffectVolume);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // Both lists are loaded up front because the branch Activate takes is not known until a
        // target arrives.
        foreach (var effect in AlliedEffects)
        {
            effect.LoadAttributes(attributeController);
        }

        foreach (var effect in EnemyEffects)
        {
            effect.LoadAttributes(attributeController);
        }
    }
}
