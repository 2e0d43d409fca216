/*
 * Limited oxygen tank that gives OxygenMeter a fixed amount per activation, at most once per
 * frame, and drains its own fill. After each use, RefillSequence waits refillDelay, then refills
 * in steps while the bar shows the fill and fades out when full.
 */
using System.Collections;
using Audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OxygenDispenser : EffectBase
{
    [SerializeField] private int maxFill = 25;
    [SerializeField] private float refillDelay = 3;
    [SerializeField] private float refillTick = 0.3f;
    [SerializeField] private int transferAmount = 2;

    [Range(0, 1)] [SerializeField] private float sfxVolume = 1;
    [SerializeField] private CanvasGroup barGroup;
    [SerializeField] private Image barImage;
    [SerializeField] private AudioClip sfx;

    private int currentFill;
    private bool audioRefresh = true;
    private Coroutine refillCoroutine;
    /// <summary>
    /// Cleared in LateUpdate, so several Activate calls in one frame, such as one per target,
    /// transfer only once.
    /// </summary>
    bool singleFrameActivation;


    void Awake()
    {
        currentFill = maxFill;
    }
    private void LateUpdate()
    {
        singleFrameActivation = false;
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || singleFrameActivation || target.Tags.Contains("pet")) return;
        singleFrameActivation = true;
        // Runs after the frame flag is set, so a blocked activation still uses up that frame's
        // single transfer.
        if (OxygenMeter.Instance.GetCurrent() >= 100 || currentFill <= 0) { return; }

        

        if (refillCoroutine != null)
        {
            StopCoroutine(refillCoroutine);
        }
        // Restarting on every use means refilling only begins refillDelay seconds after the last
        // transfer.
        refillCoroutine = StartCoroutine(RefillSequence());

        // A fill of 25 with transfer 2 becomes 23. The meter still receives the full 2 even when
        // only 1 was left.
        currentFill = Mathf.Max(currentFill - transferAmount, 0);
        OxygenMeter.Instance.GainOxygen(transferAmount);
        UpdateBar();

        // The sound plays once per refill cycle; audioRefresh is re-armed only after the refill
        // delay passes.
        if (audioRefresh && sfx)
        {
            audioRefresh = false;
            SoundManager.Play(sfx, sfxVolume * AudioVolumes.EffectVolume);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {

    }

    IEnumerator RefillSequence()
    {
        yield return new WaitForSeconds(refillDelay);

        audioRefresh = true;

        // Adds transferAmount per refillTick: from 1 to 25 at 2 per 0.3 s takes 12 steps.
        while (currentFill < maxFill)
        {
            currentFill = Mathf.Min(currentFill + transferAmount, maxFill);
            UpdateBar();
            yield return new WaitForSeconds(refillTick);
        }

        barGroup.DOFade(0, 1.5f);
    }

    void UpdateBar()
    {
        // Kills any running fade so the bar stays fully visible while the fill changes.
        barGroup.DOKill();

        barGroup.alpha = 1;
        barImage.fillAmount = (float)currentFill / (float)maxFill;
    }

    /// <summary>
    /// Cancels refilling, fills the tank instantly and hides the bar.
    /// </summary>
    public void Hide()
    {
        if (refillCoroutine != null)
        {
            StopCoroutine(refillCoroutine);
        }

        currentFill = maxFill;
        barGroup.alpha = 0;
    }
}
