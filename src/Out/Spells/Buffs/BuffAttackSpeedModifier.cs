/*
 * A timed buff that adds factor to the Mult part of the owner's cooldown attribute on activation
 * and subtracts the same amount on deactivation. A coroutine on the BuffController tracks the
 * expiry time, blinks the icon near the end and asks the controller to remove the buff by Id when
 * time runs out. Stack pushes the expiry back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackSpeedModifierBuff : BuffBase
{
    private readonly float factor;
    private readonly float duration;
    private float timer;
    private Coroutine maintainer;
    private BuffController controller;
    private AttributeController attributeController;

    private BuffIcon icon;
    public AttackSpeedModifierBuff(float factor, float duration, Sprite sprite, string id = "AtkSpeed")
    {
        Id = id;
        this.factor = factor;
        this.duration = duration;
        this.Sprite = sprite;
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        attributeController = buffController.gameObject.GetComponentPlugged<AttributeController>();
        // Deactivate subtracts an identical (0, factor), so the two values must stay matched or
        // the attribute drifts.
        attributeController.AddAttributeValue(AttributeConstants.Cooldown, new AttributeValue(0, factor));

        controller = buffController;
        // Runs on the BuffController's MonoBehaviour because this buff is not a component. The
        // handle is kept so Deactivate can stop it.
        maintainer = buffController.StartCoroutine(BuffMaintainer());

        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
        }
        return true;
    }

    public override void Stack(BuffBase newInstance)
    {
        // Restarts the full duration from now, whatever time was left, and ends any blinking.
        timer = Time.time + duration;
        var newTimer = Time.time + duration;
        if (newTimer > timer) { timer = newTimer; }
        
        if (icon)
            icon.StopBlinking();
    }

    public override void Deactivate()
    {
        if (maintainer != null) controller.StopCoroutine(maintainer);
        attributeController.RemoveAttributeValue(AttributeConstants.Cooldown, new AttributeValue(0, factor));
    }

    IEnumerator BuffMaintainer()
    {
        timer = Time.time + duration;
        while (Time.time < timer)
        {
            // Blinking starts once less than a quarter of the duration remains, for example after
            // 3 seconds of a 4 second buff.
            if (icon && timer < Time.time + duration / 4)
                icon.StartBlinking();
            yield return null;
        }

        controller.RemoveBuff(Id);
    }
}
