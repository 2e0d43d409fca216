/*
 * Deals damage that falls off linearly with the distance between owner and target. The base part
 * always applies. The extra part is scaled by damageMod, which goes from 1 at maxDamageDistance to
 * 0 at minDamageDistance. Both parts grow with "ap", and the "dmg" attribute is added at the end.
 */
using Data;
using UnityEngine;
using UnityEngine.Events;
using Utility;

public class DamageDistanceEffect : EffectBase
{
    [SerializeField] private float damageBase = 10f;
    [SerializeField] private float scaleBase = 50f;
    [SerializeField] private float damageExtra = 30f;
    [SerializeField] private float scaleExtra = 150f;
    [SerializeField] private float maxDamageDistance = 2;
    [SerializeField] private float minDamageDistance = 6.5f;
    
    private AttributeValue damageModifier;
    private AttributeValue adModifier;
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if(!target || !owner)
            return;
        
        float distance = Vector3.Distance(target.transform.position, owner.transform.position);

        float damageMod = 1;
        if (distance <= maxDamageDistance)
        {
            damageMod = 1;
        } else if (distance >= minDamageDistance)
        {
            damageMod = 0;
        }
        else
        {
            // For example, with the defaults, distance 4.25 gives 1 - 2.25 / 4.5 = 0.5.
            damageMod = 1 - ((distance - maxDamageDistance) / (minDamageDistance - maxDamageDistance));
        }
        
        var damage = damageBase + adModifier * scaleBase / 100f;
        // With damageMod 0.5, this adds half of damageExtra (15 by default) plus half of the
        // scaled "ap" bonus.
        damage += damageMod * (damageExtra + adModifier * scaleExtra / 100f);
        damage += damageModifier;
        // Targets without a Health component take nothing.
        target.GetComponent<Health>()?.TakeDamage(new DamagePayload(damage, owner));
    }
    
    public override void LoadAttributes(AttributeController attributeController)
    {
        adModifier = attributeController.GetAttribute("ap");
        damageModifier = attributeController.GetAttribute("dmg");
    }
}
