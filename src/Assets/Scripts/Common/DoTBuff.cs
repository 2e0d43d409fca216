/*
 * Deals damage over time. The DoT coroutine hits the unit's Health every tickDelay seconds until
 * the shared timer expires, then removes the buff by id. Stack either adds damage together or
 * keeps the larger value, and pushes the expiry later. When an icon is shown and the buff is
 * stackable, its counter shows the current per-tick damage.
 */
using System.Collections;
using UnityEngine;

public class DoTBuff : BuffBase {
    public float Damage;

    private Health health;

    /// <summary>
    /// The duration of this instance. Stack reuses it to push back expiry, rather than the new
    /// instance's duration.
    /// </summary>
    private readonly float duration;
    private readonly float tickDelay;

    private float timer;

    private BuffController controller;
    private BuffIcon icon;

    /// <summary>
    /// When true, stacked damage adds up. When false, only the strongest damage is kept.
    /// </summary>
    private readonly bool stackable = true;

    private EntityController owner;

    private Coroutine activeCoroutineRef;

    public DoTBuff(float damage = 1, Sprite sprite = null, string id = "Poison1", float tickDelay = 1, float duration = 1, bool stackable = true, EntityController owner = null) {
        this.stackable = stackable;
        Damage = damage;
        this.tickDelay = tickDelay;
        this.duration = duration;
        Id = id;
        Sprite = sprite;
        this.owner = owner;
    }

    public override bool Activate(BuffController buffController, EntityController _owner) {
        controller = buffController;
        health = buffController.GetComponent<Health>();

        activeCoroutineRef = buffController.StartCoroutine(DoT());

        if (Sprite) {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite);
            if (stackable) {
                // The counter shows per-tick damage rounded down, so 2.7 shows as 2.
                icon.SetCounter(Mathf.FloorToInt(Damage));
            }
        }

        // The owner passed on activation replaces any owner given to the constructor, and becomes
        // the damage source.
        owner = _owner;
        return true;
    }

    public override void Stack(BuffBase newInstance) {
        if (stackable) {
            // With 3 damage already active and 2 more stacked, each tick now deals 5.
            Damage += ((DoTBuff)newInstance).Damage;
        } else {
            Damage = Mathf.Max(Damage, ((DoTBuff)newInstance).Damage);
        }
        
        // Expiry is reset to now plus this buff's duration, and only if that is later than the
        // current expiry.
        var newInstanceTimer = Time.time + duration;
        if (newInstanceTimer > timer) {
            timer = newInstanceTimer;
        }

        if (icon) {
            icon.StopBlinking();
            if (stackable) {
                icon.SetCounter(Mathf.FloorToInt(Damage));
            }
        }
    }

    public override void Deactivate() {
        // Stops the ticking coroutine so that no tick lands after the buff is removed.
        if (activeCoroutineRef != null) {
            controller.StopCoroutine(activeCoroutineRef);
        }
    }

    private IEnumerator DoT() {
        timer = Time.time + duration;
        var blinkStart = duration / 4;
        // The expiry check comes before the wait, so one last tick can land after the timer
        // passes. With duration 3 and tickDelay 1 this gives ticks at about 1s, 2s and 3s.
        while (timer > Time.time) {
            yield return new WaitForSeconds(tickDelay);
            health.TakeDamage(new DamagePayload(Damage, owner));
            // The blink window is widened by one tick so blinking starts before the final tick,
            // not after it.
            if (icon && duration >= 1f && timer < Time.time + blinkStart + tickDelay) {
                icon.StartBlinking();
            }
        }

        controller.RemoveBuff(Id);
    }
}
