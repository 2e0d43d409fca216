/*
 * A timed buff that adds a damage factor to the owner's "dmg" attribute and shows an optional icon
 * that blinks near the end. It removes itself when its timer runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageModifierBuff : BuffBase
{
    private readonly float damageFactor;
    private readonly float duration;

    private float timer;
    private Coroutine maintainer;

    BuffController controller;
    BuffIcon icon;
    AttributeController attributeController;

    public DamageModifierBuff(float damageFactor, float duration, Sprite sprite, string id = "DmgUp")
    {
        Id = id;
        this.damageFactor = damageFactor;
        this.duration = duration;
        Sprite = sprite;
    }

    /// <summary>
    /// Adds AttributeValue(0, damageFactor) to "dmg"; Deactivate removes an equal value, so the two
    /// must stay matched.
    /// </summary>
    public override bool Activate(BuffController buffController, EntityController owner)
    {
        attributeController = buffController.GetComponent<AttributeController>();
        attributeController.AddAttributeValue("dmg", new AttributeValue(0, damageFactor));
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
    /// Restarts the timer at now plus duration and stops the icon blinking.
    /// </summary>
    public override void Stack(BuffBase newInstance)
    {
        timer = Time.time + duration;
        var newTimer = Time.time + duration;

        if (newTimer > timer)
        {
            timer = newTimer;
        }
        
        if (icon) icon.StopBlinking();
    }

    public override void Deactivate()
    {
        if (maintainer != null) controller.StopCoroutine(maintainer);
        attributeController.RemoveAttributeValue("dmg", new AttributeValue(0, damageFactor));
    }

    /// <summary>
    /// Blinks the icon in the last quarter of the duration: with 8 seconds, from 2 seconds left.
    /// When time runs out it asks the controller to remove the buff by Id.
    /// </summary>
    IEnumerator BuffMaintainer()
    {
        timer = Time.time + duration;

        while (Time.time < timer)
        {
            if (icon && timer < Time.time + duration / 4)
            {
                icon.StartBlinking();
            }

            yield return null;
        }

        controller.RemoveBuff(Id);
    }
}
