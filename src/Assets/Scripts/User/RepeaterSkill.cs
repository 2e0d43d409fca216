/*
 * Wraps another skill so one successful cast is followed by more casts, repeaterCount casts in
 * total. TrySkill runs the first cast at once and reports its cooldown. A coroutine then fires the
 * rest after a cooldown-scaled delay. A new cast cancels pending repeats, and so does the
 * SkillController's stop event when interruptOnStun is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RepeaterSkill : BaseSkill
{
    [SerializeField] private float repeatDelay = 0.2f;
    /// <summary>
    /// Attribute keys passed to CalculateCooldown to scale the delay between repeats.
    /// </summary>
    [SerializeField] private List<string> scales = new List<string> { "cdr" };
    [SerializeField] private int repeaterCount = 3;
    [SerializeField] private bool interruptOnStun = true;

    [SerializeField] private BaseSkill skillToRepeat;

    private Coroutine repeaterRef;

    private AttributeController attributeController;
    private SkillController skillController;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        skillController = gameObject.GetComponentPlugged<SkillController>();
    }

    private void OnEnable()
    {
        if (interruptOnStun)
            skillController.OnStop += CancelRepeater;
    }

    private void OnDisable()
    {
        if (interruptOnStun)
            skillController.OnStop -= CancelRepeater;
    }

    private void CancelRepeater()
    {
        if (repeaterRef != null)
            StopCoroutine(repeaterRef);
    }

    public override bool TrySkill(out float cooldown)
    {
        if (!skillToRepeat.TrySkill(out cooldown)) return false;
        // Stops any earlier run so two repetition loops never overlap.
        CancelRepeater();
        repeaterRef = StartCoroutine(Repetition());
        return true;
    }

    private IEnumerator Repetition()
    {
        // The delay is computed once per activation, so attribute changes during the sequence do
        // not alter it.
        float repeatDelayMod = attributeController.CalculateCooldown(new AttributeValue(repeatDelay), scales);
        // The loop starts at 1 because TrySkill already made the first cast. Example:
        // repeaterCount 3 gives two repeats, each after one delay. A count of 1 or less gives
        // none. The field is reread on each pass, so SetRepeater also affects a running loop.
        for (int i = 1; i < repeaterCount; i++)
        {
            yield return new WaitForSeconds(repeatDelayMod);
            // Results and cooldowns of the repeated casts are ignored.
            skillToRepeat.TrySkill(out _);
        }
    }

    public void SetRepeater(int value)
    {
        repeaterCount = value;
    }
}
