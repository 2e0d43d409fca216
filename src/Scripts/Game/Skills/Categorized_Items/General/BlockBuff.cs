/*
 * Buff that fully blocks incoming hits while it has charges, using one charge per blocked hit.
 * Activate hooks TakeHit into the health's pre-damage chain and, for a positive Duration, starts
 * the timer coroutine. Running out of charges or time calls RemoveBuff, and Deactivate undoes both
 * using the same handler pair.
 */
using System.Collections;
using UnityEngine;
using FM.FloatingText;
using Lean.Localization;

public class BlockBuff : BuffBase
{
    public int Quantity;
    public float Duration;
    private float timer;
    private BuffController controller;
    private BuffIcon icon;
    private Health health;
    private Coroutine maintainer;

    public BlockBuff()
    {
        Id = "Block";
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        health = buffController.GetComponent<Health>();

        health.OnBeforeDamageDealt += (6, TakeHit);

        if (Duration > 0)
            maintainer = buffController.StartCoroutine(BuffMaintainer());

        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
            icon.SetCounter(Quantity, true);
        }

        return true;
    }

    private DamagePayload TakeHit(DamagePayload payload)
    {
        // Non-positive payloads pass without using a charge; every positive hit is reduced to 0
        // and shows the localized block text.
        if (payload.Value <= 0) return payload;

        Quantity--;
        if (icon) icon.SetCounter(Quantity, true);
        FMFloatingTextSpawner.Instance.Spawn(new FloatingTextInfo()
        {
            Text = LeanLocalization.GetTranslationText("Item_Block"),
            Color = Color.gray,
            Position = controller.transform.position
        }, true);
        if (Quantity <= 0) controller.RemoveBuff(Id);

        payload.Value = 0;

        return payload;
    }

    public override void Stack(BuffBase newInstance)
    {
        var newBlockBuff = (BlockBuff)newInstance;
        // Stacking keeps only the larger charge count, and the timer is refreshed only when the
        // new buff has a positive Duration.
        if (newBlockBuff.Quantity <= Quantity) return;

        Quantity = newBlockBuff.Quantity;
        if (newBlockBuff.Duration > 0) timer = Time.time + newBlockBuff.Duration;

        if (icon)
        {
            icon.StopBlinking();
            icon.SetCounter(Quantity, true);
        }
    }

    public override void Deactivate()
    {
        health.OnBeforeDamageDealt -= (6, TakeHit);
        if (maintainer != null) controller.StopCoroutine(maintainer);
    }

    private IEnumerator BuffMaintainer()
    {
        timer = Time.time + Duration;
        while (Time.time < timer)
        {
            // Blinks in the final quarter: with Duration 8, blinking starts under 2 s before the
            // end; Stack stops the blink until that point is reached again.
            if (icon && timer < Time.time + Duration / 4) icon.StartBlinking();
            yield return null;
        }

        controller.RemoveBuff(Id);
    }
}
