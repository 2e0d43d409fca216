/*
 * Turns the stacks of a named buff on the target into damage equal to its Count, dealt by the
 * owner. It can also play a sound scaled by the effect volume. As in EmptyBuffEffect, an empty
 * string id falls back to the enum name in Awake.
 */
using UnityEngine;
using Audio;

public class GenericStackPopperEffect : EffectBase
{
    [SerializeField]
    private string buffIdNew = "";
    [SerializeField]
    private BuffId buffId;

    [Range(0, 1)]
    [SerializeField] protected float SoundFXVolume = 1;
    [SerializeField] protected AudioClip SoundFX;

    private void Awake()
    {
        if (buffIdNew == "")
        {
            buffIdNew = buffId.ToString();
        }
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }

        // Without the buff the effect does nothing, and no sound plays.
        if (!target.GetComponent<BuffController>().TryGetBuff(buffIdNew, out BuffBase buff))
        {
            return;
        }

        // Only GenericStackBuff has a Count, so any other buff type under the same id is ignored.
        if (!(buff is GenericStackBuff))
        {
            return;
        }

        // A buff with 5 stacks deals a payload of 5.
        target.GetComponent<Health>()?.TakeDamage(new DamagePayload(((GenericStackBuff)buff).Count, owner));

        if (SoundFX)
            SoundManager.Play(SoundFX, SoundFXVolume * AudioVolumes.EffectVolume, false);
    }


    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
