/*
 * A buff that changes no stats and only has a lifetime and an optional icon. A coroutine run on
 * the buff controller counts down and removes the buff by its id. Stacking pushes the end time
 * later, and the icon blinks near the end.
 */
using System.Collections;
using UnityEngine;

public class EmptyBuff : BuffBase
{
    public float Duration;

    private float timer;

    private BuffController controller;
    private BuffIcon icon;
    private Coroutine clockCoroutine;

    public EmptyBuff(string id, Sprite sprite = null, float duration = -1)
    {
        Id = id;
        Sprite = sprite;
        Duration = duration;
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        // A Duration of zero or less, such as the default -1, starts no coroutine, so the buff
        // stays until something else removes it.
        if (Duration > 0) clockCoroutine = buffController.StartCoroutine(BuffMaintainer());
        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
        }
        return true;
    }

    public override void Stack(BuffBase newInstance)
    {
        // The new instance must be an EmptyBuff or this cast throws. The later end time wins: with
        // 2s left, a new 5s instance sets the end to now+5.
        var newTimer = Time.time + ((EmptyBuff)newInstance).Duration;
        if (newTimer > timer) timer = newTimer;
        if (icon) icon.StopBlinking();
    }

    public override void Deactivate()
    {
        if (clockCoroutine != null) controller.StopCoroutine(clockCoroutine);
    }

    private IEnumerator BuffMaintainer()
    {
        timer = Time.time + Duration;
        while (Time.time < timer)
        {
            // The icon blinks once less than a quarter of Duration remains; for example, with
            // Duration 8 it blinks in the last 2 seconds.
            if (icon && timer < Time.time + (Duration / 4)) icon.StartBlinking();
            yield return null;
        }
        controller.RemoveBuff(Id);
    }
}
