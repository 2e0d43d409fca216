/*
 * Runs its effects only when the phylactery holds charge above zero and the target carries a
 * LichOrb buff that can still stack. If either condition fails, it calls BreakLeash on the linked
 * LifeDrainEffect instead, which ends that drain. A missing lifeDrainEffect makes the break step
 * do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhylacteryFilterEffect : EffectBase
{
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] LifeDrainEffect lifeDrainEffect = null;
    private PhylacteryCharge phylacteryCharge;

    private void Awake()
    {
        phylacteryCharge = gameObject.GetComponentPlugged<PhylacteryCharge>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        
        if(phylacteryCharge.GetCurrentCharge() <= 0)
        {
            BreakLeash();
            return;
        }

        bool shouldBreak = true;
        // shouldBreak starts as true, so a target with no BuffController or no LichOrb buff also
        // breaks the leash.
        BuffController buffController = target.GetComponent<BuffController>();

        if (buffController && buffController.TryGetBuff("LichOrb", out var buff))
        {
            LichOrbBuff orb = buff as LichOrbBuff;

            if (orb.CanStackOrb()) shouldBreak = false;
        }

        if (shouldBreak)
        {
            BreakLeash();
            return;
        }

        effects.ForEach(x => x.Activate(target, owner, activator));
    }

    private void BreakLeash()
    {
        if (lifeDrainEffect) lifeDrainEffect.BreakLeash();
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        effects.ForEach(x => x.LoadAttributes(attributeController));
    }
}
