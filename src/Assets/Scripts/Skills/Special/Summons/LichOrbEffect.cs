/*
 * Shows the orb visual and gives the target a new LichOrbBuff with level-scaled base damage, the
 * stack cap, the sprite and the visual. No owner is passed.
 */
using UnityEngine;

public class LichOrbEffect : EffectBase
{
    [SerializeField] private float damageBase = 5f;
    [SerializeField] private float damageLvl = 2.5f;
    [SerializeField] private int maxStacks = 10;
    [SerializeField] private Sprite buffSprite = default;
    [SerializeField] private GameObject orbVisual = default;

    private float damage;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
            return;

        // Made visible here, but the buff's reset immediately sets its scale to zero, and it grows
        // only as stacks are added.
        orbVisual.SetActive(true);
        var buffLich = new LichOrbBuff()
        {
            Sprite = buffSprite,
            BaseDamage = damage,
            MaxStacks = maxStacks,
            OrbVisual = orbVisual
        };
        target.GetComponent<BuffController>().ReceiveBuff(buffLich, null);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // For example, at level 4 this gives 5 + 4 × 2.5 = 15.
        damage = damageBase + (attributeController.GetLevel() * damageLvl);
    }
}
