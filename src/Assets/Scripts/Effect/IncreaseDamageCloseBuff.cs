/*
 * A timed buff that hooks the holder's Health OnBeforeDamageDealt pipeline. It multiplies a
 * payload's Value by 1.4 when the payload's Owner is this buff's Owner and the payload's target
 * stands within 2 units of that Owner. Activate installs the hook, shows an icon if a Sprite is
 * set and starts the timer when Duration is positive. Stack pushes the deadline out, the timer
 * asks the BuffController to remove the buff when it runs out, and Deactivate removes the hook.
 */
using System;
using System.Collections;
using UnityEngine;

public class IncreaseDamageCloseBuff : BuffBase
{
    /// <summary>
    /// A Duration of zero or less starts no timer, so the buff stays until something else removes
    /// it.
    /// </summary>
    public float Duration = -1;
    public EntityController Owner;
    private float timer;
    private Health health;
    private BuffIcon icon;
    private BuffController controller;
    private const float distance = 2;
    private const float damageAmp = 1.4f;
    private Func<DamagePayload, DamagePayload> increaseFunction;

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        // The closure is kept in a field so that Deactivate can remove the exact same delegate it
        // added.
        increaseFunction = payload =>
        {
            if (!payload.Owner || !Owner || payload.Owner != Owner) return payload;
            if (Vector3.Distance(payload.Target.transform.position, Owner.transform.position) > distance) return payload;

            payload.Value *= damageAmp;
            return payload;
        };

        health = buffController.GetComponent<Health>();
        health.OnBeforeDamageDealt += (11, increaseFunction);
        
        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
        }

        if(Duration > 0) buffController.StartCoroutine(Timer());
        return true;
    }
    public override void Deactivate()
    {
        // The tuple has to match the one added in Activate, key and delegate alike, for the
        // removal to find it.
        health.OnBeforeDamageDealt -= (11, increaseFunction);
    }
    public override void Stack(BuffBase newInstance)
    {
        // Resets the deadline to a full Duration from now. The running Timer reads the field every
        // frame, so this extends it.
        timer = Time.time + Duration;
    }
        
    private IEnumerator Timer()
    {
        timer = Time.time + Duration;

        while (Time.time < timer)
        {
            // Blinking starts once less than a quarter of the duration is left. With Duration 4 it
            // starts in the last second. Durations of 1 or less never blink.
            if (Duration > 1f && icon && timer < Time.time + Duration / 4f) icon.StartBlinking();
            yield return null;
        }
        controller.RemoveBuff(Id);
    }
}
