/*
 * Drains part of the target's health into the LichOrb buff on this effect's own object. If the orb
 * can still stack, it removes the hpLoss fraction from the target, adds damage based on the
 * target's max health to the orb, and fires each chained drain effect on the same target.
 * LoadAttributes passes the attributes on to the chained effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class LichHPLossEffect : EffectBase
{
    [SerializeField] private float hpLoss = 0.05f;
    [SerializeField] private float conversionRate = 1f;
    [SerializeField] private List<EffectBase> onDrainEffects = new List<EffectBase>();

    private BuffController buffController;

    private void Awake()
    {
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
            return;

        var targetHealth = target.GetComponent<Health>();

        if (!buffController.TryGetBuff("LichOrb", out var buff))
            return;

        var buffLich = buff as LichOrbBuff;

        // A full orb blocks both the health loss and the chained effects.
        if (!buffLich.CanStackOrb())
            return;

        targetHealth.RemovePercentage(hpLoss, false, true);
        // Based on max health rather than current health. With 200 max health, 0.05 and a rate of
        // 1, this stacks 10; with 10 max health the 0.5 is raised to 1.
        var damageToStack = Mathf.Max(1f, targetHealth.GetMax() * hpLoss * conversionRate);

        buffLich.StackOrb(damageToStack);
        onDrainEffects.ForEach(x => x.Activate(target, owner, activator));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        onDrainEffects.ForEach(x => x.LoadAttributes(attributeController));
    }
}
