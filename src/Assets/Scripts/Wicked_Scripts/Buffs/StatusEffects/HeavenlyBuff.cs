/*
 * Timed buff that adds damageFactor to ap and armorFactor to armor on activation and removes both
 * on deactivation. Its lifetime is a coroutine run on the BuffController that waits out the timer,
 * blinks the icon in the last quarter and then asks the controller to remove the buff; stacking
 * restarts the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HeavenlyBuff : BuffBase
{
    private float duration;
    private AttributeValue damageFactor;
    private AttributeValue armorFactor;
    private BuffIcon icon;
    private AttributeController attributeController;
    private BuffController controller;
    private float timer;
    private Coroutine maintainer;

    public HeavenlyBuff(float duration, AttributeValue damageFactor, AttributeValue armorFactor, Sprite sprite) : base()
    {
        this.Id = "Heavenly";
        this.duration = duration;
        this.damageFactor = damageFactor;
        this.armorFactor = armorFactor;
        this.Sprite = sprite;
    }

    public override bool Activate(BuffController buffController, EntityController owner = null)
    {
        attributeController = buffController.gameObject.GetComponentPlugged<AttributeController>();
        attributeController.AddAttributeValue("ap", damageFactor);
        attributeController.AddAttributeValue("armor", armorFactor);
        controller = buffController;
        maintainer = buffController.StartCoroutine(BuffMaintainer());

        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
        }
        return true;
    }

    /// <summary>
    /// Only this instance's duration is used; the new instance's values are not read, and the
    /// factors already applied stay as they are.
    /// </summary>
    public override void Stack(BuffBase newInstance)
    {
        float newTimer = Time.time + duration;
        timer = Time.time + duration;
        if (newTimer > timer)
        {
            timer = newTimer;
        }

        if (icon)
        {
            icon.StopBlinking();
        }
    }

    public override void Deactivate()
    {
        if (maintainer != null && controller)
        {
            controller.StopCoroutine(maintainer);
        }
        maintainer = null;
        attributeController.RemoveAttributeValue("ap", damageFactor);
        attributeController.RemoveAttributeValue("armor", armorFactor);
    }

    private IEnumerator BuffMaintainer()
    {
        timer = Time.time + duration;
        // The loop re-reads timer each frame, so a Stack during the wait extends the buff; with
        // duration 8, blinking starts once fewer than 2 seconds remain.
        while (Time.time < timer)
        {
            if (icon && timer < Time.time + duration / 4f)
            {
                icon.StartBlinking();
            }
            yield return null;
        }
        controller.RemoveBuff(Id);
    }
}
