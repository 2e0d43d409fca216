/*
 * Builds a berserk meter from positive incoming damage. When it reaches damageToBerserk, the unit
 * enters a timed berserk in which it cannot drop below 1 health. TakeDamage and Immortal are
 * hooked onto Health as handlers that can change damage. BerserkEnd removes Immortal after
 * duration, runs the end effects and starts the cooldown. Only the cooldown reset event lets the
 * meter fill again. BarDuringBerserk shows the remaining berserk time on the casting bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BerserkRework : MonoBehaviour
{
    [SerializeField] private CooldownLegoSkill cooldownLego;
    [SerializeField] private int damageToBerserk = 15;
    [SerializeField] private float duration = 10f;
    [SerializeField] private List<EffectBase> effectsBerserk = new List<EffectBase>();
    [SerializeField] private List<EffectBase> effectsUnserk = new List<EffectBase>();
    [SerializeField] private List<EffectBase> effectsImmortal = new List<EffectBase>();


    /// <summary>
    /// Lets the immortal effects fire only on the first blocked lethal hit of each berserk.
    /// </summary>
    private bool immortalEffectsFlag = true;
    private float damageTaken;
    private bool isCooldown;

    private EntityController entityController;
    private AttributeController attributeController;
    private Health health;
    private CastingBar castingBar;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        health = gameObject.GetComponentPlugged<Health>();
        entityController = gameObject.GetComponentPlugged<EntityController>();
        castingBar = gameObject.GetComponentPlugged<CastingBar>();
    }

    private void UpdateMeter(float value)
    {
        castingBar.SetValue(damageTaken / damageToBerserk);
    }

    private void OnEnable()
    {
        health.OnBeforeDamageDealt += 
            (-10, TakeDamage);
        cooldownLego.OnCooldownReset += OnCooldownReset;
    }




    private void OnDisable()
    {
        health.OnBeforeDamageDealt -= 
            (-10, TakeDamage);
        cooldownLego.OnCooldownReset -= OnCooldownReset;
    }

    private DamagePayload TakeDamage(DamagePayload payload)
    {

        // During berserk and cooldown, damage passes through unchanged and the meter does not
        // fill.
        if (isCooldown || payload.Value <= 0) return payload;
        damageTaken += payload.Value;

        // With 15 needed, hits of 6 and 6 show 0.8 on the bar, and a further 4 brings the total to
        // 16 and triggers berserk. The extra 1 is discarded when the counter resets.
        if (damageTaken >= damageToBerserk)
        {

            StartCoroutine(BarDuringBerserk());
            // The triggering hit itself cannot kill: at 5 health, an 8-damage hit becomes 4.
            if (health.GetCurrent() <= payload.Value) payload.Value = health.GetCurrent() - 1;
            health.OnBeforeDamageDealt += 
                (-10, Immortal);
            damageTaken = 0;
            isCooldown = true;
            immortalEffectsFlag = true;
            StartCoroutine(BerserkEnd());
            foreach (var effect in effectsBerserk)
            {
                effect.LoadAttributes(attributeController);
                effect.Activate(entityController, entityController, entityController.gameObject);
            }
        }
        else castingBar.SetValue(damageTaken / damageToBerserk);
        return payload;
    }

    private DamagePayload Immortal(DamagePayload payload)
    {
        // Only hits that would bring health to zero or below are blocked; a 6 hit against 10
        // health passes through.
        if (payload.Value <= 0 || health.GetCurrent() > payload.Value) return payload;
        if (immortalEffectsFlag)
        {
            immortalEffectsFlag = false;
            foreach (var effect in effectsImmortal)
            {
                effect.LoadAttributes(attributeController);
                effect.Activate(entityController, entityController, entityController.gameObject);
            }
        }

        // Health is pinned at 1 and the hit is zeroed.
        health.SetCurrent(1, false);
        payload.Value = 0;
        return payload;
    }

    private IEnumerator BerserkEnd()
    {
        yield return new WaitForSeconds(duration);
        health.OnBeforeDamageDealt -= 
            (-10, Immortal);
        foreach (var effect in effectsUnserk)
        {
            effect.LoadAttributes(attributeController);
            effect.Activate(entityController, entityController, entityController.gameObject);
        }
        // isCooldown stays set until OnCooldownReset fires.
        cooldownLego.EnterCooldown();
    }

    private IEnumerator BarDuringBerserk()
    {

        castingBar.SetValue(1);
        castingBar.SetColor(Color.red);
        // Drains the bar from 1 to 0 in red over the same time that BerserkEnd waits.
        float time = duration;
        while (time > 0)
        {
            time -= Time.deltaTime;
            castingBar.SetValue(time / duration);
            yield return null;
        }
        castingBar.SetValue(0);
        castingBar.SetColor(Color.white);
    }

    private void OnCooldownReset()
    {
        isCooldown = false;
    }
}
