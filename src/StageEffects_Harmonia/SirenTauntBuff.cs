/*
 * Buff that makes its holder walk toward a point. Activation clones a SirenTauntMovement under the
 * buff controller and aims it at TauntPosition. An optional timer coroutine removes the buff when
 * time runs out, and removal destroys the clone. Re-applying the buff moves the point and can only
 * extend the timer.
 */
using System.Collections;
using UnityEngine;

public class SirenTauntBuff : BuffBase
{
    public float Duration;

    public Vector2 TauntPosition = Vector2.zero;

    public SirenTauntMovement TauntMovementRef;

    float timer;
    BuffController controller;
    BuffIcon icon;

    SirenTauntMovement tauntMovement;
    
    public SirenTauntBuff() 
    {
        Id = "SirenTauntBuff";
    }


    public override bool Activate(BuffController buffController, EntityController owner)
    {
        
        controller = buffController;
        
        // The clone is activated only after TauntPosition is set, so if the template is inactive,
        // its Awake and Update begin with the point already in place.
        tauntMovement = Object.Instantiate(TauntMovementRef, controller.transform);
        tauntMovement.TauntPosition = TauntPosition;
        tauntMovement.gameObject.SetActive(true);
        
        // With Duration 0 or less no timer runs, and the buff stays until something else removes
        // it.
        if (Duration > 0)
            buffController.StartCoroutine(BuffMaintainer());

        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite);
        }

        return true;
    }

    public override void Stack(BuffBase newInstance)
    {
        // Example: 2 s remain and a new instance has Duration 1, so its target of 1 s from now is
        // ignored. With Duration 5 the timer moves out to 5 s from now.
        var newTimerTarget = Time.time + ((SirenTauntBuff)newInstance).Duration;
        tauntMovement.TauntPosition = ((SirenTauntBuff)newInstance).TauntPosition;
        
        if (newTimerTarget > timer) timer = newTimerTarget;

        if (icon)
            icon.StopBlinking();
    }

    public override void Deactivate()
    {
        Object.Destroy(tauntMovement.gameObject);
    }

    IEnumerator BuffMaintainer()
    {
        timer = Time.time + Duration;

        while (Time.time < timer)
        {
            // Blinks during the last quarter of this buff's own Duration. With Duration 4 the icon
            // starts blinking once under 1 s remains.
            if (icon && timer < Time.time + Duration/4)
                icon.StartBlinking();
            yield return null;
        }

        controller.RemoveBuff(Id);
    }

}
