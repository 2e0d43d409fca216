/*
 * Deals damage to a target that grows as the owner's health falls, interpolating between a minimum
 * and a maximum amount. Both bounds start as the serialized values in Awake. LoadAttributes
 * replaces them with scaled values: each bound adds its own list of level-indexed attribute
 * percentages, plus the flat "dmg" attribute.
 */
using UnityEngine;

public class DamageLowHPEffect : EffectBase
{
    [SerializeField] private float damage = 5;
    [SerializeField] private float maxDamage = 10;
    /// <summary>
    /// Owner health fraction at or below which the maximum damage is dealt.
    /// </summary>
    [SerializeField] private float maxDamageHPPercentage = 0.15f;

    [SerializeField] private System.Collections.Generic.List<AttributeScale> damageScales = new() { new AttributeScale(), };
    [SerializeField] private System.Collections.Generic.List<AttributeScale> damageScalesMax = new() { new AttributeScale(), };

    private float minDamagePct;
    private float loadedMin, loadedMax;

    private void Awake()
    {
        minDamagePct = 1f - maxDamageHPPercentage;
        loadedMin = damage;
        loadedMax = maxDamage;
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !owner)
        {
            return;
        }

        var percentage = owner.GetComponent<Health>().GetPercentage(); //N to 1

        // Maps the threshold to 0 and full health to 1. With threshold 0.15 and the owner at
        // 0.575: (0.575 - 0.15) / 0.85 = 0.5. Health below the threshold gives a negative value,
        // which the next line clamps to 0.
        percentage = (percentage - maxDamageHPPercentage) / (1 - maxDamageHPPercentage); //1 to 0
        percentage = Mathf.Max(percentage, 0); //Clamp

        // Inverting makes lower health deal more. Continuing the example, t = 0.5 gives 7.5 for
        // bounds 5 and 10. Health above 100% gives a negative t, which Mathf.Lerp clamps to 0,
        // giving loadedMin.
        var amount = Mathf.Lerp(loadedMin, loadedMax, 1 - percentage);

        var dmgPayload = new DamagePayload();
        dmgPayload.SetOwner(owner);
        dmgPayload.Value = amount;
        var targetHealth = target.GetComponent<Health>();
        if (targetHealth)
        {
            targetHealth.TakeDamage(dmgPayload);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        loadedMin = ScaleValue(damage, attributeController);
        loadedMax = ScaleValueMax(maxDamage, attributeController);
        loadedMin += attributeController.GetAttribute("dmg");
        loadedMax += attributeController.GetAttribute("dmg");
    }

    private float ScaleValue(float baseValue, AttributeController attributeController)
    {
        foreach (var scale in damageScales)
        {
            // The scale table is indexed by the controller's level and read as a percent. An
            // attribute of 40 with an entry of 25 adds 10.
            var attributeValue = attributeController.GetAttribute(scale.Type) * (scale.Scale.SafeIndex(attributeController.GetLevel()) / 100f);
            baseValue += attributeValue;
        }

        return baseValue;
    }

    /// <summary>
    /// Same as ScaleValue but reads damageScalesMax, so the two bounds can scale from different
    /// attributes.
    /// </summary>
    private float ScaleValueMax(float baseValue, AttributeController attributeController)
    {
        foreach (var scale in damageScalesMax)
        {
            var attributeValue = attributeController.GetAttribute(scale.Type) * (scale.Scale.SafeIndex(attributeController.GetLevel()) / 100f);
            baseValue += attributeValue;
        }

        return baseValue;
    }
}
