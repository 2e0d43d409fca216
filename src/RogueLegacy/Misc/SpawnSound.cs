/*
 * Waits the serialized delay in seconds after the object starts, then plays the clip once at its
 * own volume times the global effect volume.
 */
using System.Collections;
using UnityEngine;

public class SpawnSound : MonoBehaviour
{
    [SerializeField] [Range(0, 1)] private float volume = 1;
    [SerializeField] private AudioClip audioClip;
    public float delay;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(delay);
        Audio.SoundManager.Play(audioClip, volume * AudioVolumes.EffectVolume);
    }
}
