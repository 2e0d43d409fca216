/*
 * Deals damage to a target's Health and reports the resulting payload value to an
 * OnDamageController on this object. The amount is base Damage plus DamagePerLevel times level
 * plus each listed attribute, as recomputed by LoadAttributes. Until LoadAttributes runs, only
 * base Damage applies.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageMultiScaleEffect : EffectBase
{
    [SerializeField] private List<string> attributesToScale = new List<string>();

    public float Damage;
    public float DamagePerLevel;

    private AttributeValue damageAttribute;
    private OnDamageController onDamageController;

    private void Awake()
    {
        print("Deprecated " + gameObject.name);
        damageAttribute = new AttributeValue(Damage, 0);
        onDamageController = gameObject.GetComponentPlugged<OnDamageController>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        var healthComp = target.GetComponent<Health>();
        if (!healthComp) return;

        // The value reported is the one from the payload that TakeDamage returns.
        var damagePayload = healthComp.TakeDamage(new DamagePayload(damageAttribute.Value, owner));

        if (onDamageController)
        {
            onDamageController.DamageCaused(damagePayload.Value);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // Example: Damage 10, DamagePerLevel 2 and level 3 give 16 before the listed attributes
        // are added.
        damageAttribute = new AttributeValue(Damage + (attributeController.GetLevel() * DamagePerLevel), 0);

        foreach (string key in attributesToScale)
        {
            damageAttribute += attributeController.GetAttribute(key);
        }
    }
}
