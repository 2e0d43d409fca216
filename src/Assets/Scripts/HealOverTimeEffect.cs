/*
 * Builds a heal-over-time buff for the target from its serialized settings and the heal value
 * computed by the latest LoadAttributes call. It then hands the buff to the target's
 * BuffController along with the owner.
 */
using UnityEngine;

public class HealOverTimeEffect : EffectBase
{
    [SerializeField] private string buffIdNew = "";
    [SerializeField] private float healAmount = 1;
    [SerializeField] private float healAmountLevel = 1;
    [SerializeField] private float apScale = 20;
    [SerializeField] private float tickDelay = 1;
    [SerializeField] private float duration = 6;
    [SerializeField] private Sprite buffSprite;
    [SerializeField] private float tickSfxVolume = 1.0f;
    [SerializeField] private AudioClip tickSfx;
    private AttributeValue healValue = new AttributeValue();
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        var buffController = target.GetComponent<BuffController>();
        var buff = new HealOverTimeBuff()
        {
            Duration = duration,
            HealValue = healValue,
            TickDelay = tickDelay,
            Id = buffIdNew,
            Sprite = buffSprite,
            TickSfx = tickSfx,
            TickSfxVolume = tickSfxVolume
        };
        buffController.ReceiveBuff(buff, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // The flat base grows with level: healAmount 1 and healAmountLevel 1 give 4 at level 3.
        // Then apScale percent of ap and the full heal attribute are added.
        healValue = new AttributeValue(healAmount + healAmountLevel * attributeController.GetLevel(), 0);
        healValue += attributeController.GetAttribute("ap") * apScale / 100;
        healValue += attributeController.GetAttribute("heal");
    }
}
