/*
 * Shield buff that drains its currentValue as incoming damage arrives, with the casting bar
 * showing the remaining fraction. Its maximum scales with the "ap" attribute and is recomputed
 * whenever that attribute changes, keeping the same filled ratio. Activate hooks the attribute and
 * damage events, Deactivate unhooks them, and RestoreShield refills it up to the maximum.
 */
using UnityEngine;

public class MedusaManaShieldBuff : BuffBase
{
    public bool HasCharge => currentValue > 0;

    private CastingBar castingBar;
    private Health health;
    private AttributeController attributeController;

    /// <summary>
    /// Starts at 1 of 1, so the first UpdateShieldHealth produces a full shield.
    /// </summary>
    private float currentValue = 1;
    private float maxValue = 1;

    /// <summary>
    /// Example: with ap 5 the maximum is 10 + 5 * 200 / 100 = 20.
    /// </summary>
    private float baseValue = 10;
    private float intScale = 200;

    public MedusaManaShieldBuff()
    {
        Id = "ManaShield";
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        attributeController = buffController.GetComponent<AttributeController>();
        castingBar = buffController.GetComponent<CastingBar>();
        health = buffController.GetComponent<Health>();

        UpdateShieldHealth("ap");

        attributeController.OnAttributeChange += UpdateShieldHealth;
        // The handler is registered together with priority -10, and the same pair is removed in
        // Deactivate.
        health.OnBeforeDamageDealt += (-10, DamageReduction);

        castingBar.Show();

        return true;
    }

    private void UpdateShieldHealth(string attKey)
    {
        if(attKey != "ap") return;

        // The ratio is taken before the maximum changes. Example: a shield at half of 10 is still
        // half of 20 afterwards, so 5 becomes 10.
        float ratio = currentValue / maxValue;
        maxValue = baseValue + (attributeController.GetAttribute("ap").Value * intScale / 100);
        currentValue = maxValue * ratio;

        castingBar.SetValue(ratio);
    }

    private DamagePayload DamageReduction(DamagePayload payload)
    {
        var result = payload;

        // Example: with a shield of 8, a hit of 12 leaves 4 damage and a shield of 0; a hit of 3
        // leaves 0 damage and a shield of 5.
        float newPayload = Mathf.Max(payload.Value - currentValue, 0);
        float newShield = Mathf.Max(currentValue - payload.Value, 0);

        result.Value = newPayload;
        currentValue = newShield;

        castingBar.SetValue(currentValue / maxValue);

        return payload;
    }

    public void RestoreShield(float ammout)
    {
        // Capped at maxValue.
        currentValue = Mathf.Min(currentValue + ammout, maxValue);

        castingBar.SetValue(currentValue / maxValue);
    }

    public override void Deactivate()
    {
        attributeController.OnAttributeChange -= UpdateShieldHealth;
        health.OnBeforeDamageDealt -= (-10, DamageReduction);
    }
    public override void Stack(BuffBase newInstance)
    {
    }
}
