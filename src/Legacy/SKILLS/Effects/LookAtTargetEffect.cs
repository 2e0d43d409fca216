/*
 * Effect that turns the owner's GraphicsContainer toward the target, either toward the target's
 * current position or by passing the target's transform with a lock duration. It needs both
 * entities and a GraphicsContainer on the owner, and otherwise does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class LookAtTargetEffect : EffectBase
{
    [SerializeField]
    private bool lookAtPosition = true;

    [SerializeField]
    private float targetLockDuration = 2;

    [SerializeField]
    private bool forceLookAt = false;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !owner)
            return;

        if (!owner.TryGetComponent(out GraphicsContainer graphicsContainer))
            return;

        // forceLookAt is used only in the position branch, and targetLockDuration only in the
        // transform branch.
        if (lookAtPosition)
            graphicsContainer.LookAt(target.transform.position, forceLookAt);
        else
            graphicsContainer.LookAt(target.transform, targetLockDuration);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        
    }
}
