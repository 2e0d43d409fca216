/*
 * Withdraws up to drainRate from the PhylacteryCharge on the same object and adds whatever was
 * withdrawn to the target's LichOrb buff.
 */
using UnityEngine;

public class PhylacterySpend : EffectBase
{
    [SerializeField] private float drainRate = 5f;
    private PhylacteryCharge phylacteryCharge;

    private void Awake()
    {
        phylacteryCharge = gameObject.GetComponentPlugged<PhylacteryCharge>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        // Charge is withdrawn before the target's buff is looked up, so the withdrawal happens
        // even when the target has no LichOrb.
        float spentValue = phylacteryCharge.TryGetCharge(drainRate);
        // A partial amount still counts: with 2 stored and drainRate 5, the orb stacks 2.
        if (spentValue <= 0) return;

        BuffController buffController = target.GetComponent<BuffController>();

        if (buffController && buffController.TryGetBuff("LichOrb", out var buff))
        {
            LichOrbBuff orb = buff as LichOrbBuff;

            orb.StackOrb(spentValue);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
