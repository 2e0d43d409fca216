/*
 * Deals a fixed damage amount to a target's Health. The amount is precomputed by LoadAttributes
 * from a per-level base, the listed scaling attributes and the owner's "dmg" attribute.
 * AttributeScale stores one scaling rule: an attribute key plus per-level percentages.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageReworkEffect : EffectBase
{
    [SerializeField]
    private List<float> damage = new List<float>() { 2 };
    [SerializeField]
    private List<AttributeScale> damageScales = new List<AttributeScale>() { new AttributeScale() };

    private float loadedDamageValue;

    private void Awake()
    {
        // Gives Activate a usable value before LoadAttributes has run, using the first listed
        // damage.
        loadedDamageValue = damage[0];
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }

        DamagePayload dP = new DamagePayload(loadedDamageValue, owner);

        var health = target.GetComponent<Health>();
        if (!health)
        {
            return;
        }

        health.TakeDamage(dP);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // Picks the base for the controller's level. The scaled bonus is added next, then the flat
        // "dmg" attribute. With base 10 and "ad" 20 at scale 50, the result is 20 before "dmg".
        float damageBase = damage.SafeIndex(attributeController.GetLevel());
        damageBase = ScaleValue(damageBase, attributeController);

        loadedDamageValue = damageBase + attributeController.GetAttribute("dmg");
    }

    protected virtual float ScaleValue(float baseValue, AttributeController attributeController)
    {
        foreach (AttributeScale item in damageScales)
        {
            // Scale entries are percentages, so 100 adds the full attribute value.
            float bonus = attributeController.GetAttribute(item.Type).Value
                * item.Scale.SafeIndex(attributeController.GetLevel()) / 100;

            baseValue += bonus;
        }
        return baseValue;
    }
}

/// <summary>
/// Long form Dict<string, float>
/// </summary>
[System.Serializable]
public class AttributeScale
{
    public string Type = "ad";
    public List<float> Scale = new List<float> { 100 };
}
