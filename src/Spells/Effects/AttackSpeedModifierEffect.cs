/*
 * Gives the target an AttackSpeedModifierBuff built from values fixed at LoadAttributes. The
 * factor grows with the caster's level, and the duration is extended by its Duration attribute.
 * Until LoadAttributes runs, the base values set in Awake are used.
 */
using UnityEngine;
/// <summary>
/// speeds up the attacks of the target receiving the effect
/// </summary>
public class AttackSpeedModifierEffect : EffectBase
{    
    
    [SerializeField] private BuffId buffId = BuffId.AtkSpeedBerserk;
    [SerializeField] private string buffIdNew = "";
    [SerializeField] private float duration = 3f;
    [SerializeField] private float factor = 0.5f;
    [SerializeField] private float factorPerLevel = 0.25f;
    [SerializeField] private Sprite buffIcon;
    private AttributeValue durationAttribute = new AttributeValue();
    private float factorTotal;
    private void Awake()
    {
        // An empty custom id falls back to the enum name, so buffs from different effects share an
        // id unless one is set.
        buffIdNew = buffIdNew == "" ? buffId.ToString() : buffIdNew;
        durationAttribute.Flat = duration;
        factorTotal = factor;
    }
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) { return; }        
        target.GetComponent<BuffController>().ReceiveBuff(new AttackSpeedModifierBuff(factorTotal, durationAttribute.Value, buffIcon, buffIdNew), owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // Example: factor 0.5, factorPerLevel 0.25 and level 2 give 1.0.
        factorTotal = factor + factorPerLevel * attributeController.GetLevel();
        // The base duration is added to the flat part. A Duration attribute of (1, 50) with
        // duration 3 gives (4, 50), which is a 6 second buff.
        durationAttribute = attributeController.GetAttribute(AttributeConstants.Duration) + new AttributeValue(duration);
    }
}
