/*
 * Switches a bonfire between lit and unlit by toggling its light object, aura, animator and
 * sprite, with optional sounds. TempOff puts it out and starts a coroutine that relights it after
 * a wait and a floating countdown.
 */
using System;
using UnityEngine;
using FM.FloatingText;

public class BonfireBehaviour : MonoBehaviour
{
    public bool IsLit;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private AuraEmitter aura;

    [SerializeField]
    private GameObject light;

    [SerializeField]
    private Sprite offSprite;

    [SerializeField]
    private SpriteRenderer renderer;

    [Range(0, 1)]
    [SerializeField]
    private float onSoundFXVolume = 1f;

    [Range(0, 1)]
    [SerializeField]
    private float offSoundFXVolume = 1f;

    [SerializeField]
    private AudioClip onSoundFX;

    [SerializeField]
    private AudioClip offSoundFX;

    public void TurnOff()
    {
        // Returning early keeps a repeat call from replaying the off sound.
        if (!IsLit) return;

        light.SetActive(false);
        aura.StopAura();
        animator.enabled = false;
        renderer.sprite = offSprite;
        IsLit = false;
        // Clip volume is scaled by the global effect volume, e.g. 0.5 × 0.8 plays at 0.4; an unset
        // clip skips playback.
        if (offSoundFX) Audio.SoundManager.Play(offSoundFX, offSoundFXVolume * AudioVolumes.EffectVolume);
    }

    /// <summary>
    /// Unlike TurnOff there is no IsLit guard, so calling it while lit replays the on sound.
    /// </summary>
    public void TurnOn()
    {
        light.SetActive(true);
        aura.StartAura();
        animator.enabled = true;
        IsLit = true;

        if (onSoundFX) Audio.SoundManager.Play(onSoundFX, onSoundFXVolume * AudioVolumes.EffectVolume);
    }

    [ContextMenu("TempOff")]
    public void TempOff()
    {
        // An unlit bonfire starts no countdown coroutine.
        if (!IsLit) return;
        TurnOff();
        StartCoroutine(BackOn());
    }

    private System.Collections.IEnumerator BackOn()
    {
        yield return new WaitForSeconds(25f);
        // Shows 5 down to 1, one label per second, so relighting comes 30 seconds after TempOff.
        for (var i = 5; i > 0; i--)
        {
            FMFloatingTextSpawner.Instance.Spawn(new FloatingTextInfo()
            {
                Color = Color.yellow,
                Lifetime = 1f,
                Speed = .8f,
                Size = 6,
                Text = i + "...",
                Position = transform.position
            });
            yield return new WaitForSeconds(1f);
        }

        TurnOn();
    }
}
