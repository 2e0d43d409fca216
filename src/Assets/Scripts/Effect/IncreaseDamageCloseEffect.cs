/*
 * Creates a new IncreaseDamageCloseBuff carrying this effect's id, sprite and duration, with the
 * owner as the buff's Owner, and gives it to the target's BuffController. It does nothing without
 * a target, an owner or a controller.
 */
using UnityEngine;

public class IncreaseDamageCloseEffect : EffectBase
{
    [SerializeField] private string buffId = "IncreaseDamageClose";
    [SerializeField] private Sprite buffSprite;
    [SerializeField] private float buffDuration = 0.5f;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !owner) return;
        var controller = target.GetComponent<BuffController>();
        if(!controller) return;

        var buff = new IncreaseDamageCloseBuff
        {
            Id = buffId,
            Sprite = buffSprite,
            Duration = buffDuration,
            Owner = owner,
        };
        controller.ReceiveBuff(buff, owner);
    }

    public override void LoadAttributes(AttributeController attributeController) { }

}
