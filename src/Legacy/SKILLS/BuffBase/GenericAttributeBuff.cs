/*
 * Buff that adds one AttributeValue under AttributeKey to the holder's AttributeController for as
 * long as it is active. Activate applies the value, starts a timer coroutine on the BuffController
 * when Duration is positive, and requests an icon. Stack merges a repeat application by refreshing
 * the timer, then either replacing the value or keeping the larger parts. Deactivate stops the
 * timer and removes the currently applied value. ChangeAttribute keeps the applied value and the
 * stored field in step, so removal takes back what was added.
 */
using System.Collections;
using UnityEngine;

public class GenericAttributeBuff : BuffBase
{
    public string AttributeKey = "Nothing!";

    public AttributeValue AttributeValue = new AttributeValue();
    public float Duration;
    public bool ShowNumber;
    public bool AlwaysReplace;

    private float timer;
    private Coroutine maintainer;

    private BuffController controller;
    private BuffIcon icon;

    private AttributeController attributeController;

    /// <summary>
    /// Object initializers run after this constructor, so callers that set Id, as
    /// GenericAttributeEffect does, replace this default.
    /// </summary>
    public GenericAttributeBuff()
    {
        Id = "GenericAttribute";
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        attributeController = buffController.GetComponent<AttributeController>();
        attributeController.AddAttributeValue(AttributeKey, AttributeValue);

        if (AttributeKey == "mSpeed" || AttributeKey == "mSlow")
        {
            // Negative movement values only produce a log line; the value has already been applied
            // above.
            if (AttributeValue.Flat < 0 || AttributeValue.Mult < 0)
                Debug.Log("DEPRECATED VALUE. DON'T USE NEGATIVES! AT " + buffController.gameObject.name + " - " + Id);
        }

        // A Duration of zero or less starts no timer, so the buff lasts until something else
        // removes it.
        if (Duration > 0)
            maintainer = buffController.StartCoroutine(BuffMaintainer(Duration));

        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            if (ShowNumber)
                icon.SetCounter(AttributeValue.Value, true);
            icon.SetUp(Sprite);
        }

        return true;
    }

    public override void Stack(BuffBase newInstance)
    {
        RefreshDuration();

        GenericAttributeBuff genAttri = newInstance as GenericAttributeBuff;

        if (AlwaysReplace)
        {
            ChangeAttribute(genAttri.AttributeValue);
            return;
        }

        // If neither part of the new value is larger than the current one, only the timer is
        // refreshed. Otherwise each part takes the larger value: current flat 2, mult 10 plus new
        // flat 5, mult 0 gives flat 5, mult 10.
        if (genAttri.AttributeValue.Mult <= AttributeValue.Mult && genAttri.AttributeValue.Flat <= AttributeValue.Flat)
            return;

        AttributeValue newV = new AttributeValue(Mathf.Max(genAttri.AttributeValue.Flat, AttributeValue.Flat), Mathf.Max(genAttri.AttributeValue.Mult, AttributeValue.Mult));
        ChangeAttribute(newV);
    }

    public void ChangeAttribute(AttributeValue newAtt)
    {
        attributeController.RemoveAttributeValue(AttributeKey, AttributeValue);
        attributeController.AddAttributeValue(AttributeKey, newAtt);
        AttributeValue = newAtt;

        if (icon && ShowNumber)
            icon.SetCounter(AttributeValue.Value, true);
    }

    public void RefreshDuration()
    {
        // Moving timer forward extends a running BuffMaintainer, which rereads it every frame.
        timer = Time.time + Duration;

        if (icon)
            icon.StopBlinking();
    }

    public override void Deactivate()
    {
        if (maintainer != null)
            controller.StopCoroutine(maintainer);
        attributeController.RemoveAttributeValue(AttributeKey, AttributeValue);
    }


    private IEnumerator BuffMaintainer(float duration)
    {
        timer = Time.time + duration;
        while (Time.time < timer)
        {
            // Starts blinking once less than a quarter of the duration remains, so an 8 s buff
            // blinks from 2 s left; RefreshDuration stops the blinking again.
            if (duration > 1 && duration >= 1f && icon && timer < Time.time + (duration / 4))
            {
                icon.StartBlinking();
            }
            yield return null;
        }
        controller.RemoveBuff(Id);
    }
}
