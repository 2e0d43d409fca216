/*
 * Sets the target's health with SetCurrent(hpPercent, true) and refreshes its health bar if one is
 * present. A null target, or one without Health, is ignored.
 */
using UnityEngine;
using Data;

public class SetHealthPercentageEffect : EffectBase
{
    [SerializeField] float hpPercent = 0.5f;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !target.TryGetComponent<Health>(out Health health))
			return;
        health.SetCurrent(hpPercent, true);

        if (target.TryGetComponent<HealthBar>(out var bar))
            bar.UpdateHpBar(0);
    }

    public override void LoadAttributes(AttributeController attributeController) { }
}
