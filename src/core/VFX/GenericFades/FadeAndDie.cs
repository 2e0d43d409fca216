/*
 * Fades a sprite and any extra sprites to transparent, then either calls Die on the object's
 * Health or destroys the object. It starts in Start unless waitExternalTrigger is set, in which
 * case Activate must be called. SetUp has to run before Start to change that choice. Only one
 * activation runs until Abort resets it, and OnDestroy kills any tweens still running.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FadeAndDie : MonoBehaviour
{
    [SerializeField] float holdTime = 0.5f;
    [SerializeField] float dieTime = 1f;
    [SerializeField] SpriteRenderer rendererFade;
    [SerializeField] List<SpriteRenderer> renderersExtra = new List<SpriteRenderer>();
    [SerializeField] private bool waitExternalTrigger;

    /// <summary>
    /// Raised just before the object is destroyed, on the path without Health.
    /// </summary>
    public System.Action OnDie;

    private Sequence sequence;
    private Health possibleHealth;
    /// <summary>
    /// True once Activate has started; it blocks repeat activations until Abort clears it.
    /// </summary>
    private bool singleActivation;
    private void Awake()
    {
        if (!rendererFade)
        {
            rendererFade = GetComponent<SpriteRenderer>();
        }

        // May be null, and this decides how the object ends in Activate.
        possibleHealth = GetComponent<Health>();
    }

    void Start()
    {
        if (waitExternalTrigger)
        {
            return;
        }

        Activate();
    }

    private void OnDestroy()
    {
        foreach (SpriteRenderer _render in renderersExtra)
        {
            _render.DOKill(false);
        }

        if (rendererFade)
        {
            rendererFade.DOKill(false);
        }

        if (sequence != null)
        {
            sequence.Kill(false);
        }
    }

    public void SetUp(Color color, bool waitExternalTrigger = false)
    {
        rendererFade.color = color;
        // Extra renderers are recolored only when the color is clear. Clear therefore hides
        // everything at once, while other colors tint only the main renderer.
        if (color == Color.clear)
        {
            foreach (SpriteRenderer rend in renderersExtra)
            {
                rend.color = color;
            }
        }

        this.waitExternalTrigger = waitExternalTrigger;
    }
    public void SetUp(bool waitExternalTrigger)
    {
        this.waitExternalTrigger = waitExternalTrigger;
    }
    IEnumerator HeathDeath(float dieAfter)
    {
        yield return new WaitForSeconds(dieAfter);

        possibleHealth.Die();
    }

    public void Activate()
    {
        Activate(holdTime, dieTime);
    }

    public void Activate(float holdFor, float dieAfter)
    {
        if (singleActivation)
        {
            return;
        }
        singleActivation = true;

        sequence = DOTween.Sequence();

        // The fades are joined to the second interval, so they run from holdFor to dieAfter. With
        // the defaults 0.5 and 1, they last 0.5 seconds and the sequence ends at 1 second.
        sequence.AppendInterval(holdFor).AppendInterval(dieAfter - holdFor);

        if (rendererFade)
        {
            sequence.Join(rendererFade.DOFade(0, dieAfter - holdFor));
        }

        foreach (SpriteRenderer _render in renderersExtra)
        {
            sequence.Join(_render.DOFade(0, dieAfter - holdFor));
        }

        if (possibleHealth)
        {
            // With Health, Die is called dieAfter seconds after activation, as the fade ends, and
            // the object is not destroyed here.
            StartCoroutine(HeathDeath(dieAfter));
        }
        else
        {
            // Without Health, the callback runs when the sequence ends and then waits dieAfter -
            // holdFor again. With the defaults, the object is destroyed 1.5 seconds after
            // activation.
            sequence.AppendCallback(() => StartCoroutine(Destruction(dieAfter - holdFor)));
        }

        sequence.Play();
    }

    IEnumerator Destruction(float timer)
    {
        yield return new WaitForSeconds(timer);
        OnDie?.Invoke();
        Destroy(gameObject);
    }

    public void Abort()
    {
        // Lets Activate run again and stops any pending Die or destroy coroutine; sprites keep
        // whatever alpha they had reached.
        singleActivation = false;
        sequence?.Kill(false);
        StopAllCoroutines();
    }
}
