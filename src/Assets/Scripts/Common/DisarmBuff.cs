/*
 * Disarms a unit for a duration. Activate stops the unit's skills, optionally swaps in a weapon
 * sprite, shows an icon, and starts BuffMaintainer on the BuffController. The coroutine counts
 * down the shared timer that Stack can extend. When the timer runs out it removes the buff by id,
 * and Deactivate then refreshes the skills and restores the weapon sprite.
 */
using System.Collections;
using UnityEngine;

public class DisarmBuff : BuffBase {
    public float Duration;
    public bool HideWeapon = false;
    public Sprite HideWeaponSprite;

    /// <summary>
    /// Absolute expiry time. It is set in BuffMaintainer and only ever moved later by Stack.
    /// </summary>
    private float timer;

    private BuffController controller;
    private BuffIcon icon;
    private SkillController skillController;
    private GraphicsContainer graphicsContainer;

    public DisarmBuff() {
        // A fixed id, so every disarm on a unit is tracked under the same key.
        Id = "Disarm";
    }

    public override bool Activate(BuffController buffController, EntityController owner) {
        controller = buffController;
        skillController = buffController.GetComponent<SkillController>();
        graphicsContainer = buffController.GetComponent<GraphicsContainer>();

        skillController.Stop();
        // StartCoroutine runs BuffMaintainer up to its first yield, so timer is already set when
        // Activate returns.
        buffController.StartCoroutine(BuffMaintainer());

        if (HideWeapon) {
            graphicsContainer.SetWeaponSprite(HideWeaponSprite, true, true, Duration);
        }

        if (Sprite) {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite);
        }

        return true;
    }

    public override void Stack(BuffBase newInstance) {
        // The new instance's duration counts from now. If the result is not later than the current
        // expiry, it changes nothing.
        var newInstanceTimer = Time.time + ((DisarmBuff)newInstance).Duration;
        if (newInstanceTimer > timer) {
            timer = newInstanceTimer;

            if (HideWeapon) {
                graphicsContainer.SetWeaponSprite(HideWeaponSprite, true, true, ((DisarmBuff)newInstance).Duration);
            }
        }

        if (icon) {
            // A refresh cancels the end-of-buff blinking. Blinking starts again once the new timer
            // nears its end.
            icon.StopBlinking();
        }
    }

    public override void Deactivate() {
        skillController.Refresh();

        if (HideWeapon) {
            graphicsContainer.RestoreWeaponSprite();
        }
    }

    private IEnumerator BuffMaintainer() {
        timer = Time.time + Duration;

        while (Time.time < timer) {
            // Blinks only for durations of at least 1s, once less than a quarter remains. For
            // Duration 4 that is the last second.
            if (icon && Duration >= 1f && timer < Time.time + (Duration / 4)) {
                icon.StartBlinking();
            }

            yield return null;
        }

        controller.RemoveBuff(Id);
    }
}
