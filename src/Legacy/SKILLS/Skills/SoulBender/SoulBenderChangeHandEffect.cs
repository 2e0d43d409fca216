/*
 * Effect that, whenever activated, tells the assigned SoulBenderHands to pray for duration
 * seconds, ignoring target, owner and attributes.
 */
using UnityEngine;

public class SoulBenderChangeHandEffect : EffectBase
{
    [SerializeField]
    private SoulBenderHands soulBenderHands;

    [SerializeField]
    private float duration = 2;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        soulBenderHands.Pray(duration);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {

    }
}
