/*
 * Heals a target's Health with a value prepared by LoadAttributes. The value is the per-level base
 * heal plus the listed attributes weighted by per-level percentages, plus the owner's "heal"
 * attribute. Awake seeds it from the first entry so Activate works before attributes are loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealReworkEffect : EffectBase
{
    [SerializeField]
    private List<float> heal = new List<float>() { 2 };
    [SerializeField]
    private List<AttributeScale> scales = new List<AttributeScale>() { new AttributeScale() };

    private float loadedValue;

    private void Awake()
    {
        loadedValue = heal[0];
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }

        var health = target.GetComponent<Health>();
        if (!health)
        {
            return;
        }

        // The heal travels in a DamagePayload, so the owner is attached the same way as for
        // damage.
        health.TakeHeal(new DamagePayload(loadedValue, owner));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        float loadedHeal = heal.SafeIndex(attributeController.GetLevel());

        foreach (AttributeScale item in scales)
        {
            // Works on the AttributeValue and divides by 100 because Scale entries are
            // percentages.
            AttributeValue bonus = 
                attributeController.GetAttribute(item.Type) * item.Scale.SafeIndex(attributeController.GetLevel()) / 100;

            loadedHeal += bonus;
        }

        loadedValue = loadedHeal + attributeController.GetAttribute("heal");
    }
}
