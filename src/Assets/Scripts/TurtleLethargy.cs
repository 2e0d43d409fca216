/*
 * Applies a half-second buff that lowers the target's cdr multiplier by a reduction. The reduction
 * is baseReduction plus the caster's own positive cdr multiplier read in LoadAttributes, divided
 * by five on bosses. For example, 20 base and 10 haste give 30, or 6 on a boss.
 */
using UnityEngine;

public class TurtleLethargy : EffectBase
{
    [SerializeField] private float baseReduction = 20;
    [SerializeField] private Sprite buffSprite;
    private float hasteValue;
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        var buffController = target.GetComponent<BuffController>();
        if (!buffController) return;
        var reduction = baseReduction;
        if (hasteValue > 0)
        {
            reduction += hasteValue;
        }
        if (target.IsOfTag("boss"))
        {
            reduction /= 5.0f;
        }
        var buff = new GenericAttributeBuff
        {
            AttributeKey = "cdr",
            Duration = 0.5f,
            Id = "TurtleLethargy",
            Sprite = buffSprite,
            AttributeValue = new AttributeValue(0, -reduction)
        };
        // The Id is fixed, so repeated hits reach the controller as the same buff.
        buffController.ReceiveBuff(buff, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        hasteValue = attributeController.GetAttribute("cdr").Mult;
    }
}
