/*
 * Restores baseValue plus BonusValue to the target's ManaShield, capped by the buff's maximum.
 * Targets without a BuffController or a ManaShield buff are skipped.
 */
using UnityEngine;

public class MedusaManaShieldRestoreEffect : EffectBase
{
    [SerializeField] private float baseValue;

    /// <summary>
    /// The public setter lets other components raise the amount restored per activation.
    /// </summary>
    public float BonusValue { get; set; }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !target.TryGetComponent<BuffController>(out var buffController) || !buffController.TryGetBuff("ManaShield", out var buff)) return;

        (buff as MedusaManaShieldBuff).RestoreShield(baseValue + BonusValue);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
