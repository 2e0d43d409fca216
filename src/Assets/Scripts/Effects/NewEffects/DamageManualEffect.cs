/*
 * Deals a precomputed amount of damage to the target's Health. LoadAttributes sets that amount to
 * mutableBaseDamage plus each attribute named in scales. Activate applies it on behalf of the
 * owner and reports the result to an OnDamageController on the same object, if there is one.
 * SetDamage changes only the base, so the new value takes effect at the next LoadAttributes.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageManualEffect : EffectBase
{
    /// <summary>
    /// Attribute keys that are added on top of the base damage.
    /// </summary>
    [SerializeField] private List<string> scales = new List<string>() { "dmg" };
    [SerializeField] private float mutableBaseDamage;

    OnDamageController onDamageController;
    float finalDamage;

    void Awake()
    {
        onDamageController = GetComponent<OnDamageController>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
            return;

        var health = target.GetComponent<Health>();
        if (!health)
            return;

        var damagePayload = health.TakeDamage(new DamagePayload(finalDamage, owner));
        // Reports the payload value returned by TakeDamage, which can differ from finalDamage if
        // the health modified it.
        if (onDamageController)
            onDamageController.DamageCaused(damagePayload.Value);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        AttributeValue finalAux = new AttributeValue(mutableBaseDamage, 0f);
        scales.ForEach(x => finalAux += attributeController.GetAttribute(x));
        finalDamage = finalAux.Value;
    }

    /// <summary>
    /// finalDamage is not recomputed here; it keeps its old value until LoadAttributes runs again.
    /// </summary>
    public void SetDamage(float damage)
    {
        mutableBaseDamage = damage;
    } 
}
