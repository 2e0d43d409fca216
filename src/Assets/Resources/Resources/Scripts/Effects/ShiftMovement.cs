/*
 * On activation, asks the assigned PointFollowerMovement to shift its follow position by factor, 2
 * by default. It does nothing when no follower is assigned.
 */
using UnityEngine;

public class ShiftMovement : EffectBase
{
    [SerializeField]
    private PointFollowerMovement pointFollowerMovement;

    [SerializeField]
    private float factor = 2;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!pointFollowerMovement) return;

        pointFollowerMovement.ShiftFollowPos(factor);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
