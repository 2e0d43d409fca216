/*
 * Owl frost shield skill. TrySkill adds a damage filter to the owner's health, hides its graphics,
 * shows the shield sprite and starts a coroutine. The coroutine fires pulseCount area pulses,
 * pulseDelay seconds apart, then removes the filter and restores the graphics. The filter scales
 * incoming damage by the attacker's distance and shows each branch's floating text and sound once
 * per cast. Setting AbortFlag ends the pulses early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OwlFrostShieldSkill : BaseSkill
{
    [SerializeField] private SpriteRenderer shieldSprite;
    [SerializeField] private CircleFillVFX circleFillVFX;
    [SerializeField] private float pulseRadius = 3.325f;
    [SerializeField] private float pulseDelay = 4f;
    [SerializeField] private int pulseCount = 3;

    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] private List<EffectBase> effectsSelf = new List<EffectBase>();
    [SerializeField] private FloatingTextEffect floatingTextResist;
    [SerializeField] private EffectBase floatingTextResistSFX;
    [SerializeField] private FloatingTextEffect floatingTextCrit;
    [SerializeField] private EffectBase floatingTextCritSFX;

    /// <summary>
    /// Attackers within this distance fall into the 1.5 multiplier branch of ShieldFunc.
    /// </summary>
    private float shieldImmunityRadius = 3.5f;

    private float shieldResistValue = 0.15f;
    private bool shieldResistFlag = true;

    private float shieldCritValue = 1.5f;
    private bool shieldCritFlag = true;

    private EntityController entityController;
    private AttributeController attributeController;
    private Health health;
    private GraphicsContainer graphicsContainer;
    private Transform graphicsTransform;

    public bool AbortFlag { get; set; }
    public bool ActiveFlag { get; set; }

    //on awake set up the controllers
    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        health = gameObject.GetComponentPlugged<Health>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        graphicsTransform = graphicsContainer.GetGraphicsContainer();
    }

    private DamagePayload ShieldFunc(DamagePayload payload)
    {
        // Damage whose owner is within shieldImmunityRadius is multiplied by 1.5, so 100 becomes
        // 150. Any other damage, including damage with no owner, is multiplied by 0.15, so 100
        // becomes 15.
        if (payload.Owner != null && Vector3.Distance(payload.Target.transform.position, payload.Owner.transform.position) <= shieldImmunityRadius)
        {
            if (shieldCritFlag)
            {
                floatingTextCrit.Activate(entityController, entityController, this.gameObject);

                floatingTextCritSFX.Activate(null, null, null);

                // Clearing the flag limits this text and sound to the first such hit until
                // TrySkill resets it.
                shieldCritFlag = false;
            }
            payload.Value *= shieldCritValue;

            return payload;
        }

        if (shieldResistFlag)
        {
            floatingTextResist.Activate(entityController, entityController, this.gameObject);

            floatingTextResistSFX.Activate(null, null, null);

            shieldResistFlag = false;
        }

        payload.Value *= shieldResistValue;

        return payload;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, pulseRadius);
    }

    private IEnumerator PulseCoroutine()
    {
        var circleFill = Instantiate(circleFillVFX, transform);
        circleFill.gameObject.SetActive(true);

        ActiveFlag = true;

        // AbortFlag is checked only before each wait, so a wait already under way still ends with
        // a pulse. With the defaults, pulses land at 4, 8 and 12 seconds.
        for (int i = 0; i < pulseCount && !AbortFlag; i++)
        {
            circleFill.Activate(pulseDelay);
            yield return new WaitForSeconds(pulseDelay);

            ActivatePulse();
        }

        Destroy(circleFill.gameObject);

        // Removes the same (999, ShieldFunc) entry that TrySkill added, which ends the damage
        // scaling.
        health.OnBeforeDamageDealt -= (999, ShieldFunc);
        graphicsTransform.gameObject.SetActive(true);
        shieldSprite.gameObject.SetActive(false);

        // Reset here so the next cast is not cut short.
        AbortFlag = false;

        ActiveFlag = false;
    }

    private void ActivatePulse()
    {
        effectsSelf.ForEach(x =>
        {
            x.LoadAttributes(attributeController);
            x.Activate(entityController, entityController, this.gameObject);
        });

        // Self effects fire on every pulse. Target effects are skipped when no unit selected for
        // this entity's team is within pulseRadius.
        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, pulseRadius, out List<EntityController> targets,
                                                        entityController.Team))
        {
            return;
        }

        effects.ForEach(effect =>
        {
            // Each effect loads attributes once, before it hits every target.
            effect.LoadAttributes(attributeController);

            targets.ForEach(target =>
            {
                effect.Activate(target, entityController, this.gameObject);
            });
        });
    }

    public override bool TrySkill(out float cooldown)
    {
        // Resetting both flags lets each floating text show once again for this cast.
        shieldCritFlag = true;
        shieldResistFlag = true;

        health.OnBeforeDamageDealt += (999, ShieldFunc);
        graphicsTransform.gameObject.SetActive(false);
        shieldSprite.gameObject.SetActive(true);

        StartCoroutine(PulseCoroutine());

        // Every call reports success with zero cooldown.
        cooldown = 0;

        return true;
    }
}
