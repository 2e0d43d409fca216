/*
 * Heals its host every TickDelay seconds for Duration seconds from a coroutine that runs on the
 * BuffController, then asks the controller to remove it by Id. It shows an icon when a sprite is
 * set and can play a tick sound.
 */
using System.Collections;
using Audio;
using UnityEngine;

public class HealOverTimeBuff : BuffBase
{
    public float TickDelay = 1.0f;
    public AttributeValue HealValue;
    public float Duration;
    public float TickSfxVolume = 1.0f;
    public AudioClip TickSfx;
    
    private Health health;
    private float timer;
    private BuffController controller;
    private BuffIcon icon;
    private EntityController owner;

    private Coroutine activeCoroutineRef;
    
    public override bool Activate(BuffController buffController, EntityController _owner)
    {
        controller = buffController;
        health = buffController.GetComponent<Health>();
        // Clock yields a frame before its first tick, so owner, which is assigned after this call,
        // is set before any heal uses it.
        activeCoroutineRef = buffController.StartCoroutine(Clock());
        owner = _owner;
        
        if (!Sprite) return true;
        icon = buffController.RequestBuffIcon(Id);
        icon.SetUp(Sprite, true);
        
        return true;
    }

    public override void Stack(BuffBase newInstance)
    {
    }

    public override void Deactivate()
    {
        if (activeCoroutineRef != null)
        {
            controller.StopCoroutine(activeCoroutineRef);
        }
    }

    private IEnumerator Clock()
    {
        var timer = Duration;
        var tickTimer = TickDelay;
        while (timer > 0)
        {
            yield return null;
            timer -= Time.deltaTime;
            tickTimer -= Time.deltaTime;
            // With Duration 6 and TickDelay 1 this fires six times, because tickTimer trails timer
            // by whole delays and the last tick lands on the frame where the timer runs out.
            if (tickTimer <= 0)
            {
                health.TakeHeal(new DamagePayload(HealValue.Value, owner));
                if (TickSfx)
                {
                    SoundManager.Play(TickSfx, TickSfxVolume * AudioVolumes.EffectVolume, false);
                }
                tickTimer += TickDelay;
            }
            var normalDurationLeft = 1.0f - timer / Duration;
            // This is the elapsed fraction. The icon starts blinking once more than a quarter of
            // the duration has passed.
            if (!icon || normalDurationLeft <= 0.25f) continue;
            icon.StartBlinking();
        }
        controller.RemoveBuff(Id);
    }
}
