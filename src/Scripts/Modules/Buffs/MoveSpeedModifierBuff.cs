/*
 * Timed buff that adds a move-speed modifier to the "mSpeed" attribute and removes it again in
 * Deactivate. A coroutine on the BuffController waits until the end time, and stacking only pushes
 * that time later. Negative factors also apply a mass buff that lasts just as long.
 */
using System.Collections;
using UnityEngine;

public class MoveSpeedModifierBuff : BuffBase
{
    private readonly float factor;
    private float duration = -1;
    private float timer;

    private BuffController controller;
    private BuffIcon icon;
    private AttributeController attributeController;
    private bool isBoss;

    public MoveSpeedModifierBuff (float factor, float duration, Sprite sprite, string id = "MvSpeedSlow")
    {
        Id = id;
        this.factor = factor;
        this.duration = duration;
        Sprite = sprite;
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        
        //Reducir efecto si es un boss
        var enemy = buffController.GetComponent<EntityController>();
        // Bosses get a third of the factor: -30 becomes -10.
        isBoss = enemy.Tags.Contains("boss");

        attributeController = buffController.GetComponent<AttributeController>();
        attributeController.AddAttributeValue("mSpeed", new AttributeValue(0, factor / (isBoss? 3: 1)));
        buffController.StartCoroutine(BuffMaintainer());

        if (factor < 0)
        {
            // The companion buff's Id is derived from this buff's Id, so each slow has its own
            // mass buff.
            controller.ReceiveBuff(new MassIncreaseBuff() { Duration = duration, Id = Id + "MassAux"}, owner);
        }

        if(Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
        }

        return true;
    }

    public override void Stack(BuffBase newInstance)
    {
        var otherSlow = (MoveSpeedModifierBuff)newInstance;
        // The new end time is now plus the incoming duration. It replaces the current timer only
        // if later, so a short re-slow never shortens a long one.
        var newStackedTimer = otherSlow.duration + Time.time;
        if(newStackedTimer > timer)
        {
            timer = newStackedTimer;
        }
        if (icon)
        {
            icon.StopBlinking();
        }
    }
    
    public override void Deactivate()
    {
        // This value must equal the one added in Activate, so it relies on the isBoss stored
        // there.
        attributeController.RemoveAttributeValue("mSpeed", new AttributeValue(0, factor / (isBoss? 3: 1)));
    }

    IEnumerator BuffMaintainer()
    {
        timer = Time.time + duration;
        while (Time.time < timer)
        {
            // The icon blinks during the last quarter of the original duration: for 4 s, from 1 s
            // before the end.
            if (icon && timer < Time.time + (duration / 4)) { icon.StartBlinking(); }
            yield return null;
        }
        controller.RemoveBuff(Id);
    }
}
