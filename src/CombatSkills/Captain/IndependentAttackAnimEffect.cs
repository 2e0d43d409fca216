/*
 * Gives an attack a visual punch: the weapon snaps from 1.75 times its size back to normal with a
 * bouncing ease over 0.3 seconds, and the graphics turn toward the target.
 */
using DG.Tweening;
using UnityEngine;

public class IndependentAttackAnimEffect : EffectBase
{
    [SerializeField] private Transform weaponTransform;
    private GraphicsContainer graphicsContainer;

    private void Awake()
    {
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        weaponTransform.DOScale(Vector3.one, 0.3f).From(Vector3.one * 1.75f).SetEase(Ease.OutBounce);
        // The scale pop plays even with no target or a self-target; only the turn is skipped.
        if (!target || target == owner)
            return;

        graphicsContainer.LookAt(target.transform, 2f);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        return;
    }
}
