/*
 * Runs the boss-fight music on three audio sources and exists only in boss difficulty. It plays a
 * pre-loop track, stops the regular music while enabled, and keeps all three sources at the music
 * volume. When the wave before the last ends, it plays an entrance sting and crossfades into the
 * first loop on the second source. PlayMoment, called from elsewhere, plays another sting and
 * moves back to the first source with the second loop. Instance is set only when the object
 * survives Awake.
 */
using UnityEngine;
using Audio;
using DG.Tweening;
using Utility;

public class BossTrackController : MonoBehaviour
{
    [SerializeField]
    private AudioClip entranceAudio;
    [SerializeField]
    private AudioClip momentAudio;
    [SerializeField]
    private AudioClip preLoopAudio;
    [SerializeField]
    private AudioClip firstLoopAudio;
    [SerializeField]
    public AudioClip secondLoopAudio;
    [SerializeField]
    private AudioSource audioSourceLoop;
    [SerializeField]
    private AudioSource audioSourceLoopSecond;
    [SerializeField]
    private AudioSource audioSourceEffects;

    public static BossTrackController Instance;

    private bool init;

    private void Awake()
    {
        // Outside boss difficulty the object destroys itself. init stays false, so OnEnable and
        // OnDisable leave the regular music alone.
        if (CombatManager.GetInstance().Difficulty != CombatDifficulties.Boss)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        init = true;
        audioSourceLoop.clip = preLoopAudio;
        audioSourceLoop.Play();
    }

    private void OnEnable()
    {
        if (init)
        {
            MonoSingleton<MusicManager>.GetInstance().StopMusic();
        }
        // Applies the current volumes now and again on every volume change.
        AttAudio();
        AudioVolumes.OnAnyChange += AttAudio;
        CombatSpawner.Instance.OnEndWave += OnEndWave;
    }

    private void OnDisable()
    {
        if (init)
        {
            MonoSingleton<MusicManager>.GetInstance()?.StartMusic();
        }
        AudioVolumes.OnAnyChange -= AttAudio;
        CombatSpawner.Instance.OnEndWave -= OnEndWave;
    }

    private void AttAudio()
    {
        audioSourceLoop.volume = AudioVolumes.MusicVolume;
        audioSourceLoopSecond.volume = AudioVolumes.MusicVolume;
        audioSourceEffects.volume = AudioVolumes.MusicVolume;
    }

    private void OnEndWave()
    {
        var (current, total) = CombatSpawner.Instance.GetWaveProgress();
        // Example: with total 5, the entrance starts when current reports 4.
        if (current == total - 1)
        {
            PlayEntrance();
        }
    }

    private void PlayEntrance()
    {
        audioSourceEffects.clip = entranceAudio;
        audioSourceEffects.Play();
        audioSourceLoopSecond.clip = firstLoopAudio;
        // The loop starts exactly when the entrance clip ends.
        audioSourceLoopSecond.PlayDelayed(entranceAudio.length);
        audioSourceLoop.DOFade(0, .5f).onComplete += () =>
        {
            audioSourceLoop.Stop();
            // Restores the volume that the fade took to zero, so the source is audible when
            // PlayMoment reuses it.
            audioSourceLoop.volume = AudioVolumes.MusicVolume;
        };
    }

    public void PlayMoment()
    {
        audioSourceEffects.clip = momentAudio;
        audioSourceEffects.Play();
        audioSourceLoop.clip = secondLoopAudio;
        audioSourceLoop.PlayDelayed(momentAudio.length);
        // Uses a one-second fade instead of the half second used for the entrance. The volume is
        // restored afterwards the same way.
        audioSourceLoopSecond.DOFade(0, 1).onComplete += () =>
        {
            audioSourceLoopSecond.Stop();
            audioSourceLoopSecond.volume = AudioVolumes.MusicVolume;
        };
    }
}
