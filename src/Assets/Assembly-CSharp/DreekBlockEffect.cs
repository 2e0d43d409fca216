/*
 * Hands its target a DreekBlockBuff built from the inspector settings, with the owner as source.
 * The settings are an icon sprite, a quantity defaulting to 5, a break skill and two audio clips.
 * It stops quietly when the target is null or has no BuffController.
 */
using UnityEngine;

public class DreekBlockEffect : EffectBase
{
    [SerializeField]
    private int quantity = 5;

    [SerializeField]
    private Sprite buffIcon;

    [SerializeField]
    private BaseSkill breakSkill;

    [SerializeField]
    private AudioClip audioDeflect;

    [SerializeField]
    private AudioClip audioEnd;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (target == null)
        {
            return;
        }

        var buffController = target.GetComponent<BuffController>();

        if (buffController == null)
        {
            return;
        }

        buffController.ReceiveBuff(new DreekBlockBuff
        {
            Sprite = buffIcon,
            Quantity = quantity,
            BreakSkill = breakSkill,
            AudioDeflect = audioDeflect,
            AudioEnd = audioEnd
        },
        owner
        );
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
