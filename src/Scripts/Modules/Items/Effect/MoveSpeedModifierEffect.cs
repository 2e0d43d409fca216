/*
 * Effect that gives a target a MoveSpeedModifierBuff whose factor grows with level and whose
 * duration comes from the "duration" attribute. Awake prints a deprecation message.
 */
using UnityEngine;

public class MoveSpeedModifierEffect: EffectBase
{
    [SerializeField] private string buffIdNew = "";
    [SerializeField] BuffId buffId;
    [SerializeField] float duration = 3;
    [SerializeField] float factor = -30;
    [SerializeField] float factorPerLevel;
    [SerializeField] Sprite buffIcon;

    AttributeValue durationAttribute; 
    float factorTotal;

    void Awake()
    {
        print("DEPRECATED SLOW" + transform.root.gameObject.name);
        factorTotal = factor;
        durationAttribute = new AttributeValue(duration,0);
        // An empty id falls back to the BuffId enum's name.
        if(buffIdNew == ""){
            buffIdNew = buffId.ToString();
        }
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) { return; }

        var targetBuff = target.GetComponent<BuffController>();
        targetBuff.ReceiveBuff(new MoveSpeedModifierBuff(factorTotal, durationAttribute.Value, buffIcon, buffIdNew), owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // With factor -30, factorPerLevel -5 and level 2, factorTotal is -40.
        factorTotal = factor + factorPerLevel * attributeController.GetLevel();

        durationAttribute = new AttributeValue(duration, 0) + 
                attributeController.GetAttribute("duration");
    }
}
