/*
 * Effect that gives a non-null target a DamageModifierBuff built from damageFactor, duration, the
 * icon and the key Strategist, credited to the owner; it reads no attributes.
 */
using UnityEngine;


public class StrategistEffect : EffectBase
{
    [SerializeField] private float duration = 10f;
    [SerializeField] private float damageFactor = 0.5f;
    [SerializeField] private Sprite buffIcon;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }

        target.GetComponent<BuffController>().ReceiveBuff(new DamageModifierBuff(damageFactor, duration, buffIcon, "Strategist"), owner);
    }
    
    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
