/*
 * Sets this object's audio volume from a local multiplier times the global effect volume, and
 * updates it whenever any volume setting changes. When bossOnly is set, the object removes itself
 * outside boss fights.
 */
using UnityEngine;

public class ForestBossAmbientMusic : MonoBehaviour
{
    [SerializeField]
    bool bossOnly = true;
    [SerializeField]
    private AudioSource audioSource;
    [Range(0f, 1f)]
    [SerializeField] float soundFXVolume = 1f;

    /// <summary>
    /// OnEnable runs before Start. This flag keeps the first subscription in Start, and lets only
    /// later re-enables add the handler again.
    /// </summary>
    bool init = false;
    private void Start()
    {
        if(bossOnly && CombatManager.GetInstance().Difficulty != CombatDifficulties.Boss)
        {
            // A destroyed object never subscribes, so it leaves no handler on the volume event.
            Destroy(gameObject);
            return;
        }

        AttAudio();
        AudioVolumes.OnAnyChange += AttAudio;
        init = true;
    }

    private void OnEnable()
    {
        if(init)
        {
            AudioVolumes.OnAnyChange += AttAudio;
        }
    }

    private void OnDisable()
    {
        if(init)
        {
            AudioVolumes.OnAnyChange -= AttAudio;
        }
    }

    private void AttAudio()
    {
        // A multiplier of 0.5 with an effect volume of 0.8 gives a volume of 0.4.
        audioSource.volume = soundFXVolume * AudioVolumes.EffectVolume;
    }
}
