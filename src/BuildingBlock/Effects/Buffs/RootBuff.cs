/*
 * Locks the holder's movement while the buff is active. With a positive duration, the buff removes
 * itself after a timer that later applications can extend. An optional icon blinks during the last
 * quarter of the duration.
 */
using System.Collections;
using UnityEngine;

public class RootBuff : BuffBase
{
    public float Duration = 0f;
    public bool HardStop = false;
    private float timer;
    private Coroutine maintainer;

    private BuffController controller;
    private BuffIcon icon;
    private MovementController movementController;

    public RootBuff()
    {
        Id = "Root";
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        movementController = buffController.GetComponent<MovementController>();
        movementController.LockMovement(HardStop);
        // A Duration of zero or less starts no timer, so the root lasts until the buff is removed
        // by other code.
        if (Duration > 0) maintainer = buffController.StartCoroutine(BuffMaintainer());
        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
        }
        return true;
    }

    public override void Stack(BuffBase newInstance)
    {
        // Keeps whichever end time is later. Example: at time 10 with 1 s left, a new 3 s root
        // moves the timer to 13. The icon stops blinking and starts again once the remaining time
        // falls under a quarter.
        var newTimer = Time.time + ((RootBuff)newInstance).Duration;
        if (newTimer > timer) timer = newTimer;
        if (icon) icon.StopBlinking();
    }

    public override void Deactivate()
    {
        if (maintainer != null) controller.StopCoroutine(maintainer);
        movementController.UnlockMovement();
    }

    private IEnumerator BuffMaintainer()
    {
        timer = Time.time + Duration;
        while (Time.time < timer)
        {
            // Example: with Duration 4, blinking starts once under 1 second remains. The check
            // uses this instance's Duration, not the stacked one.
            if (icon && timer < Time.time + (Duration / 4)) icon.StartBlinking();
            yield return null;
        }
        // Removes the buff by id once the timer has passed.
        controller.RemoveBuff(Id);
    }
}
