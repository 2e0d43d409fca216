/*
 * Gives the target a bleed damage-over-time buff with the owner as its source, and can hand itself
 * to listed receivers.
 */
using System.Collections.Generic;
using UnityEngine;

public class BleedEffect : EffectBase
{
    [SerializeField]
    private List<MonoBehaviour> effectReceivers = new List<MonoBehaviour>();

    [SerializeField]
    private Sprite buffSprite;

    private float damage = 2;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        target.GetComponent<BuffController>().ReceiveBuff(new DoTBuff(damage, buffSprite, "Bleed", 2f, 6f, false, owner), owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }

    public void Attach()
    {
        // Entries that do not implement IEffect are skipped without error.
        foreach (var t in effectReceivers)
            if (t is IEffect effect)
                effect.ReceiveEffect(this);
    }
}
