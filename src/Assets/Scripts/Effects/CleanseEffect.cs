/*
 * When a live target is given, asks its BuffController to clear debuffs in soft mode, ignoring the
 * owner and the activator.
 */
using UnityEngine;

/// <summary>
/// Cleanses negative effects
/// </summary>
public class CleanseEffect : EffectBase
{
    public override void Activate(
        EntityController target,
        EntityController owner,
        GameObject activator = null
    )
    {
        if (!target)
        {
            return;
        }

        BuffController buffController = target.gameObject.GetComponentPlugged<BuffController>();
        if (buffController)
        {
            // The default soft mode removes only the fixed debuff Ids listed in ClearDebuffs, not
            // every buff.
            buffController.ClearDebuffs();
        }
    }

    /// <summary>
    /// This effect reads no attributes.
    /// </summary>
    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
