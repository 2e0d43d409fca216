/*
 * Buff that caps incoming hits at 1 damage while it has charges, and each capped hit uses one
 * charge. Activate hooks TakeHit into the health's pre-damage chain and, for a positive duration,
 * starts the timer coroutine. Either running out of charges or the timer ending calls RemoveBuff,
 * and Deactivate removes the same handler pair and stops the timer.
 */
using System.Collections;
using UnityEngine;

public class BarkskinBuff : BuffBase
{
    private int quantity;
    private readonly float duration;
    private float timer;
    private BuffController controller;
    private BuffIcon icon;
    private AttributeController attributeController;
    private Health health;
    private Coroutine timerCoroutine;

    public BarkskinBuff(int quantity, float duration, Sprite sprite, string id = "Barkskin")
    {
        Id = id;
        this.quantity = quantity;
        this.duration = duration;
        Sprite = sprite;
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        health = buffController.GetComponent<Health>();

        health.OnBeforeDamageDealt += (5, TakeHit);

        if (duration > 0) timerCoroutine = buffController.StartCoroutine(BuffMaintainer());

        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
            icon.SetCounter(quantity, true);
        }

        return true;
    }

    private DamagePayload TakeHit(DamagePayload payload)
    {
        // Zero or negative payloads and hits already at 1 pass untouched and cost no charge; any
        // other positive value, even one below 1, is set to 1.
        if (payload.Value <= 0) return payload;
        if (payload.Value == 1) return payload;
        quantity--;
        if (icon) icon.SetCounter(quantity, true);
        if (quantity <= 0) controller.RemoveBuff(Id);
        payload.Value = 1;
        return payload;
    }


    public override void Stack(BuffBase newInstance)
    {
        var newBuff = (BarkskinBuff)newInstance;
        // Only a higher charge count replaces the current one: holding 3, a new 2-charge buff is
        // ignored, while a 5-charge buff sets 5 and restarts the timer.
        if (newBuff.quantity <= quantity) return;

        quantity = newBuff.quantity;
        // BuffMaintainer rereads timer every frame, so moving it forward extends the running buff.
        timer = Time.time + newBuff.duration;

        if (icon)
        {
            icon.StopBlinking();
            icon.SetCounter(quantity, true);
        }
    }

    public override void Deactivate()
    {
        health.OnBeforeDamageDealt -= (5, TakeHit);
        if (timerCoroutine != null) controller.StopCoroutine(timerCoroutine);
    }

    private IEnumerator BuffMaintainer()
    {
        timer = Time.time + duration;
        while (Time.time < timer)
        {
            // Blinks in the last quarter: with duration 10, blinking starts once under 2.5 s
            // remain.
            if (icon && timer < Time.time + duration / 4) icon.StartBlinking();
            yield return null;
        }

        controller.RemoveBuff(Id);
    }
}
