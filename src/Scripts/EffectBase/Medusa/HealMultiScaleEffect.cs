/*
 * Heals a target by HealAmount plus HealPerLevel times level, plus each listed attribute adjusted
 * by its entry. By default the "heal" attribute is added with flat 0 and multiplier 1. Until
 * LoadAttributes runs, only HealAmount applies.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealMultiScaleEffect : EffectBase
{
    [SerializeField] private List<AttKeyValue> attributesToScale = new List<AttKeyValue>() { new AttKeyValue() { Key = "heal", Value = new AttributeValue(0f, 1f) } };
    [SerializeField] public float HealAmount;
    [SerializeField] public float HealPerLevel;

    private AttributeValue healAttribute;

    private void Awake()
    {
        healAttribute = new AttributeValue(HealAmount, 0);
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        target.GetComponent<Health>()?.TakeHeal(new DamagePayload(healAttribute.Value, owner));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        healAttribute = new AttributeValue(HealAmount + (attributeController.GetLevel() * HealPerLevel), 0);

        foreach (var attKV in attributesToScale)
        {
            var att = attributeController.GetAttribute(attKV.Key);
            // Each attribute gets its entry's flat offset added first and is then scaled by the
            // entry's Mult before joining the total.
            att.Flat += attKV.Value.Flat;
            att *= attKV.Value.Mult;
            healAttribute += att;
        }
    }
}
