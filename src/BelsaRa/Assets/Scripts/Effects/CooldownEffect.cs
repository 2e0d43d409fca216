/*
 * Wraps a list of child effects behind a cooldown gate. Activate fires every child and then starts
 * a timer coroutine. While the timer runs, further activations are ignored. LoadAttributes passes
 * attributes on to the children and recomputes the cooldown from the owner's attributes.
 * OnCooldownEnter and OnCooldownReset report each start and end of the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CooldownEffect : EffectBase, ICooldown
{
    [SerializeField]
    private float cooldown = 2;
    [SerializeField]
    private float coolup = 0;

    [SerializeField]
    private List<string> scales = new List<string>() { "cdr" };

    [SerializeField]
    private List<EffectBase> effects = new List<EffectBase>();

    /// <summary>
    /// True while the effect is ready; the timer clears it for the length of the cooldown.
    /// </summary>
    private bool timerFlag = true;
    /// <summary>
    /// Cooldown actually used by EnterCooldown(); starts as the base value and is replaced by
    /// LoadAttributes.
    /// </summary>
    private float updatedCooldown;
    private Coroutine timerRef;

    public System.Action<float> OnCooldownEnter { get; set; }
    public System.Action OnCooldownReset { get; set; }

    private void Start()
    {
        updatedCooldown = cooldown;
        // A positive coolup puts the effect on cooldown from the start, for the coolup length
        // rather than the normal cooldown.
        if (coolup > 0)
        {
            EnterCooldown(coolup);
        }
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!timerFlag) return;

        effects.ForEach(x => x.Activate(target, owner, activator));

        EnterCooldown();
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        effects.ForEach(x => x.LoadAttributes(attributeController));
        updatedCooldown = attributeController.CalculateCooldown(cooldown, scales);
    }

    public void EnterCooldown()
    {
        EnterCooldown(updatedCooldown);
    }

    public void EnterCooldown(float externalCooldown)
    {
        // Stopping the running timer first means a new call restarts the countdown instead of
        // stacking two timers that would both set the flag.
        if (timerRef != null)
        {
            StopCoroutine(timerRef);
        }
        timerRef = StartCoroutine(Timer(externalCooldown));
    }

    private IEnumerator Timer(float delay)
    {
        timerFlag = false;
        OnCooldownEnter?.Invoke(delay);

        // A delay of -1 leaves the effect on cooldown indefinitely, until another EnterCooldown
        // call replaces this timer.
        if (delay == -1)
        {
            yield break;
        }

        // A delay of 0 sets the flag back to true right away, so OnCooldownEnter and
        // OnCooldownReset both fire within the starting call.
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        timerFlag = true;
        OnCooldownReset?.Invoke();
    }

    public float GetCoolup()
    {
        return coolup;
    }
}
