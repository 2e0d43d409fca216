/*
 * Scales a mask from zero up to its full size over a duration, or from full size down with invert,
 * to draw a filling circle. Optional charging and ending sounds play along, and at the end every
 * listed effect is activated with this object's entity as target and owner. Awake records the
 * mask's starting scale as the full size. Activate restarts the fill: it stops a running routine
 * and destroys that routine's charging audio object first. SetTimer only changes autoDuration.
 */
using Sirenix.OdinInspector;
using System.Collections;
using Data;
using System.Collections.Generic;
using UnityEngine;

public class CircleFillVFX : MonoBehaviour, IDelayedActivation
{
    [SerializeField] private bool playOnStart;
    [SerializeField] private bool invert;
    [SerializeField, InspectorLine] private float autoDuration = 4;
    [SerializeField] private Transform maskTransform;
    [SerializeField, AssetPickerByName(Constants.assetAudio_forSFX)] private List<EffectBase> vfxs = new List<EffectBase>();
    [ToggleLeft, InspectorLine] 
    [SerializeField] private AudioClip chargingSFX;
    [SerializeField, MinValue(0), EnableIf(nameof(chargingSFX))] private float chargingSFXVolume = 1;
    [SerializeField, MinValue(0), EnableIf(nameof(chargingSFX))] private bool chargingSFXLoop = true;
    [ToggleLeft, InspectorLine]
    [SerializeField] private AudioClip endingSFX;
    [SerializeField, MinValue(0), EnableIf(nameof(endingSFX))] private float endingSFXVolume = 1;

	private float maxSizeX;
	private float maxSizeY;
	private Coroutine coroutine;
	private AudioSource chargingSource;
	private EntityController entityController;

	private void Awake()
	{
		entityController = gameObject.GetComponentPlugged<EntityController>();
		maxSizeX = maskTransform.localScale.x;
		maxSizeY = maskTransform.localScale.y;
	}

	private void Start()
    {
        if(playOnStart)
            Activate();
    }

    [Button, ShowIf(nameof(playOnStart))]
    public void Activate(float duration = -1)
    {
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
            if (chargingSource)
                Destroy(chargingSource.gameObject);
        }
        // A negative duration, the default of -1, falls back to autoDuration.
        coroutine = StartCoroutine(FillerRoutine(duration < 0? this.autoDuration : duration));
    }

    private IEnumerator FillerRoutine(float duration)
    {
        AudioSource source = null;
        // Both sounds share one audio object, which is created only if at least one clip is set.
        if (chargingSFX || endingSFX)
            source = new GameObject("OwlBossAudioClip", typeof(AudioSource)).GetComponent<AudioSource>();
        chargingSource = source;
        if (chargingSFX)
        {
            source.loop = chargingSFXLoop;
            source.clip = chargingSFX;
            source.volume = chargingSFXVolume * AudioVolumes.EffectVolume;
            source.Play();
        }
        float timer = Time.time + duration;
        while(timer > Time.time)
        {
	        // This is the fraction of time left: with duration 4 and 1s passed it is 0.75, which
	        // gives a scale of 0.25 without invert and 0.75 with it.
	        float timerID = (timer - Time.time) / duration;
			timerID = Mathf.Clamp01(timerID);
			if (!invert)
                timerID = 1f - timerID;
            // The two-argument Vector3 sets z to 0.
            maskTransform.localScale = new Vector3(timerID * maxSizeX, timerID * maxSizeY);
            yield return null;
        }
        
		// Cleared here so that a later Activate does not destroy a source that is now playing the
		// ending sound.
		chargingSource = null;
		if (endingSFX)
        {
            source.loop = false;
            source.clip = endingSFX;
            source.volume = endingSFXVolume * AudioVolumes.EffectVolume;
            source.Play();
        }
        else if (source)
            source.Stop();
        if (source)
            Destroy(source.gameObject, 4);
        // The effects fire only when a fill completes, not when a restart cuts it short.
        vfxs.ForEach(x => x.Activate(entityController, entityController, gameObject));
    }

    public void SetTimer(float newDelay)
    {
        autoDuration = newDelay;
    }
}
