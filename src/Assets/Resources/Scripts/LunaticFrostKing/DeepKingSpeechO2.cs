/*
 * Shows a floating quote, with an optional sound, when the oxygen meter drops to 30 or below.
 * isLow latches after each quote, so only one quote fires per drop. The latch clears once oxygen
 * rises above 30 again, and timer keeps at least 7 seconds between quotes.
 */
using System.Collections.Generic;
using Audio;
using UnityEngine;

public class DeepKingSpeechO2 : MonoBehaviour
{
    [SerializeField]
    private List<string> seriousQuotes = new List<string>();
    [SerializeField]
    private List<string> sillyQuotes = new List<string>();
    [SerializeField]
    private FloatingTextEffect floatingText;
    [SerializeField]
    private AudioClip audioClip;
    [SerializeField]
    private float sillyChance = 0.1f; 
    [Range(0f, 1f)]
    [SerializeField]
    private float volume = 1.0f;
    private OxygenMeter oxygenMeter;
    private float timer;
    private bool isLow;

    private void Start()
    {
        oxygenMeter = OxygenMeter.Instance;
    }

    private void Update()
    {
        bool currentState = oxygenMeter.GetCurrent() > 30;
        if (isLow && currentState)
        {
            isLow = false;
        }
        if (isLow || currentState || Time.time < timer)
        {
            return;
        }
        timer = Time.time + 7f;
        isLow = true;
        // A Random.value above sillyChance picks a serious quote, so the default of 0.1 gives a
        // silly one about one time in ten.
        floatingText.SetText(Random.value > sillyChance ? seriousQuotes.Random() : sillyQuotes.Random());
        floatingText.PlayAtPosition(transform.position);
        if (audioClip)
        {
            SoundManager.Play(audioClip, volume * AudioVolumes.EffectVolume);
        }
    }
}
