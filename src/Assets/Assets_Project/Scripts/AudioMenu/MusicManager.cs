/*
 * Music player whose static volume and pitch remember the last request, applied in Awake and live
 * when an instance exists. Each new volume or pitch request cancels that kind's running fade
 * before starting its own.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Utility;

namespace Audio
{
    /// <summary>
    /// Plays the game's music on its AudioSource at the music volume (AudioVolumes.MusicVolume), and fades
    /// its volume and pitch. The static setters keep their value for a MusicManager that is not there yet.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class MusicManager : MonoSingleton<MusicManager>
    {
        /// <summary>
        /// Read once when the class is first used; later changes to AudioVolumes.MusicVolume reach
        /// it only through SetVolume.
        /// </summary>
        private static float volume = AudioVolumes.MusicVolume;
        private static float pitch = 1f;

        private AudioSource audioSource;
        private Tween volumeTween;
        private Coroutine pitchRoutine;

        public static float Volume => volume;

        public static float Pitch
        {
            set
            {
                pitch = value;
                MusicManager instance = GetInstance();
                if (!instance)
                    return;
                // Stopping the fade first keeps its next frame from overwriting the value set
                // here.
                instance.StopPitchRoutine();
                instance.audioSource.pitch = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            audioSource = GetComponent<AudioSource>();
            audioSource.volume = volume;
            audioSource.pitch = pitch;
        }

        private void Start()
        {
            StartMusic();
        }

        public static void SetVolume(float newVolume, float duration = 0f)
        {
            volume = newVolume;
            MusicManager instance = GetInstance();
            if (!instance)
                return;

            instance.volumeTween?.Kill();
            // Duration 0 or less sets volume at once; otherwise the fade runs on unscaled time, so
            // it finishes even while HelperExtras.Pause holds timeScale at 0.
            if (duration <= 0f)
                instance.audioSource.volume = newVolume;
            else
                instance.volumeTween = instance.audioSource.DOFade(newVolume, duration).SetUpdate(true);
        }

        public static void SetPitch(float newPitch, float duration)
        {
            pitch = newPitch;
            MusicManager instance = GetInstance();
            if (!instance)
                return;

            instance.StopPitchRoutine();
            // A coroutine runs to its first yield at once, so a duration of 0 or less sets
            // newPitch within this call.
            instance.pitchRoutine = instance.StartCoroutine(instance.PitchRoutine(newPitch, duration));
        }

        public void StartMusic()
        {
            audioSource.Play();
        }

        public void StopMusic()
        {
            audioSource.Stop();
        }

        private void StopPitchRoutine()
        {
            if (pitchRoutine != null)
                StopCoroutine(pitchRoutine);
            pitchRoutine = null;
        }

        // In real time, so a slow motion does not stretch it.
        private IEnumerator PitchRoutine(float target, float duration)
        {
            // Starting from the current pitch keeps an interrupted fade smooth: 1 to 0.5 over 2 s
            // reads 0.75 after 1 s; the line after the loop snaps to target.
            float start = audioSource.pitch;
            for (float time = 0f; time < duration; time += Time.unscaledDeltaTime)
            {
                audioSource.pitch = Mathf.Lerp(start, target, time / duration);
                yield return null;
            }
            audioSource.pitch = target;
            pitchRoutine = null;
        }
    }
}
