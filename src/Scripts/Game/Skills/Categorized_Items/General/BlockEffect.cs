/*
 * Gives the target a Block buff configured from the serialized ID, icon, duration and charge
 * count; targets without a BuffController are ignored.
 */
using UnityEngine;

public class BlockEffect : EffectBase
{
    [SerializeField]
    private string buffId = "Block";

    [SerializeField]
    private AttributeValue durationBase = new AttributeValue(10, 0);

    [SerializeField]
    private Sprite buffIcon;

    [SerializeField]
    private int quantity = 3;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        BuffController buffController = target.GetComponent<BuffController>();
        if (!buffController) return;

        // The initializer runs after the constructor, so buffId replaces the constructor's default
        // "Block" ID.
        buffController.ReceiveBuff(new BlockBuff
        {
            Id = buffId,
            Sprite = buffIcon,
            Duration = durationBase.Value,
            Quantity = quantity
        }, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }

    public void SetQuantity(int newQuantity)
    {
        // Affects only buffs created after this call.
        quantity = newQuantity;
    }
}
