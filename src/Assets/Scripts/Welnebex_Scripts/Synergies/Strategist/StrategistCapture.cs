/*
 * A capture circle that fills while any non-pet unit the helper returns stands within
 * captureRadius and slowly drains while none does. Refresh polls every 0.2 seconds and calls
 * IncreaseCapture or ReduceCapture, which restart the Incrementer coroutine only when the
 * direction changes. At full fill it plays the capture feedback, stops polling, applies every
 * effect to all units the helper returns within radius 99, and then raises OnCapture for the
 * spawner.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Audio;

public class StrategistCapture : MonoBehaviour
{
    [SerializeField] private Image circleBase;
    [SerializeField] private Image circleFill;
    [SerializeField] private float captureTime = 5f;
    [SerializeField] private float captureRadius = 2f;
    [SerializeField] private float decayRate = 0.25f;
    [SerializeField] private FadeAndDieImage fader;
    [SerializeField] private AudioClip audioClip;

    public System.Action OnCapture;
    public List<EffectBase> Effects = new List<EffectBase>();
    private EntityController entity;
    private Coroutine auraRef, incrementerRef;
    /// <summary>
    /// Starts false, so a first ReduceCapture on an empty circle starts nothing.
    /// </summary>
    private bool lastWasPositive;
    private float fillTotal, lastCapture;
    private AttributeController attributeController;

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }
    private void Start()
    {
        float originalScale = transform.localScale.x;
        float targetScale = originalScale * 1.3f;
        // Pops in from 1.3 times its scale down to its original scale over half a second.
        transform.DOScale(originalScale, 0.5f).From(targetScale, true).SetEase(Ease.OutFlash);
        circleFill.fillAmount = fillTotal;
        StartAura();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, captureRadius);
    }

    public void StartAura()
    {
        if (auraRef == null)
        {
            auraRef = StartCoroutine(Refresh());
        }
    }

    public void StopAura()
    {
        if (auraRef != null)
        {
            StopCoroutine(auraRef);
            auraRef = null;
        }
    }

    private void ReduceCapture()
    {
        if (!lastWasPositive)
        {
            return;
        }

        if (incrementerRef != null)
        {
            StopCoroutine(incrementerRef);
        }

        incrementerRef = StartCoroutine(Incrementer(false));
        lastWasPositive = false;
    }

    private void IncreaseCapture()
    {
        if (lastWasPositive)
        {
            return;
        }
        
        if (incrementerRef != null)
        {
            StopCoroutine(incrementerRef);
        }

        incrementerRef = StartCoroutine(Incrementer(true));
        lastWasPositive = true;
    }

    private IEnumerator Incrementer(bool positive)
    {
        while (true)
        {
            if (positive)
            {
                // Fill rises by 1/captureTime per second, so with 5 seconds the circle fills after
                // 5 seconds of continuous presence; the total can pass 1 on the last frame.
                fillTotal += (1 / captureTime) * Time.deltaTime;
                circleFill.fillAmount = fillTotal;
                if (fillTotal >= 1f)
                {
                    circleBase.gameObject.SetActive(false);
                    float originalScale = transform.localScale.x;
                    float targetScale = originalScale * 1.3f;
                    transform.DOScale(targetScale, 0.5f).From(transform.localScale.x, true).SetEase(Ease.OutFlash);
                    fader.Activate(0.25f, 1f);
                    // Stopping the aura first means no later poll can start a drain on the
                    // captured circle.
                    StopAura();
                    Activate();
                    OnCapture?.Invoke();
                    if (audioClip)
                    {
                        SoundManager.Play(audioClip, AudioVolumes.EffectVolume);
                    }
                    break;
                }
            }
            else
            {
                // Drain runs at decayRate times the fill rate: 0.25 × 1/5 = 0.05 per second, so a
                // full circle empties in 20 seconds.
                fillTotal -= (1 / captureTime) * Time.deltaTime * decayRate;
                circleFill.fillAmount = fillTotal;
                // Clamped to zero and the coroutine ends; lastWasPositive stays false, so only a
                // new arrival starts it again.
                if (fillTotal < 0f)
                {
                    fillTotal = 0f;
                    break;
                }
            }

            yield return null;
        }
    }

    private IEnumerator Refresh()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);

            TargetSelectionHelper.GetAllUnitsInRadius(transform.position, captureRadius, out var targets, entity.Team, true);
            // Pet-tagged units never advance or hold the capture.
            targets = targets.Where(x => !x.IsOfTag("pet")).ToList();

            if (targets.IsEmpty())
            {
                ReduceCapture();
            }
            else
            {
                IncreaseCapture();
            }
        }
    }

    private void Activate()
    {
        // If the helper reports no result nothing is applied; otherwise each effect runs on each
        // target in turn.
        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, 99, out var targets, entity.Team, true, true))
        {
            return;
        }

        foreach (EntityController target in targets)
        {
            foreach (EffectBase effect in Effects)
            {
                // Each effect reloads attributes from this circle's AttributeController right
                // before it activates, with this entity as owner and this object as activator.
                effect.LoadAttributes(attributeController);
                effect.Activate(target, entity, gameObject);
            }
        }
    }
}
