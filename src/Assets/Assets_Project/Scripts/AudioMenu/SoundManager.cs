using UnityEngine;

namespace Audio
{
    /// <summary>
    /// Plays a sound effect once on its own AudioSource object, destroyed when the clip ends.
    /// Callers pass the volume already scaled by their AudioVolumes channel.
    /// </summary>
    public static class SoundManager
    {
        // A randomly pitched sound is played up to this much higher or lower, so repeated sounds vary.
        private const float PitchVariation = 0.1f;

        public static void Play(AudioClip clip, float volume = 1f, bool randomPitch = true)
        {
            if (!clip)
                return;

            AudioSource source = new GameObject(clip.name, typeof(AudioSource)).GetComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            if (randomPitch)
                source.pitch = Random.Range(1f - PitchVariation, 1f + PitchVariation);
            source.Play();
            Object.Destroy(source.gameObject, clip.length);
        }
    }
}
