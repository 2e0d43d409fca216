/*
 * On start, puts the attached animator into its flying state and plays the optional sound once,
 * scaled by the global effect volume.
 */
using Audio;
using UnityEngine;

public class BomberChickenForceAnimation : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    [Range(0f, 1f)]
    [SerializeField]
    private float soundFXVolume = 1.0f;
    [SerializeField]
    private AudioClip soundFX;
    private readonly string animFlyingBoolName = "IsFlying";

    private void Start()
    {
        animator.SetBool(animFlyingBoolName, true);
        if (soundFX)
        {
            SoundManager.Play(soundFX, soundFXVolume * AudioVolumes.EffectVolume);
        }
    }
}
