/*
 * Heals the target's Health by a fixed fraction through AddPercentage. It does nothing when the
 * target or its Health is missing.
 */
using UnityEngine;

public class PercentageHealEffect : EffectBase
{
    /// <summary>
    /// The default 0.2 is passed unchanged to AddPercentage.
    /// </summary>
    [SerializeField]
    private float percentage = .2f;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        var targetHealth = target.GetComponent<Health>();
        if (!targetHealth) return;

        targetHealth.AddPercentage(percentage);
    }
    
    public override void LoadAttributes(AttributeController attributeController) {}
}
