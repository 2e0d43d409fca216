/*
 * Heals a target through its Health.TakeHeal, skipping targets tagged "noheal". Awake seeds the
 * heal with HealAmount, and LoadAttributes replaces it with HealAmount plus level times
 * HealPerLevel plus the "heal" attribute. For example, 5 + 3 × 2 gives 11 before that attribute is
 * added.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class HealEffect : EffectBase
{
    [FormerlySerializedAs("healAmount")] [SerializeField]
    public float HealAmount;
    [FormerlySerializedAs("healPerLevel")] [SerializeField]
    public float HealPerLevel;

    private AttributeValue healAttribute;

    void Awake()
    {
        healAttribute = new(HealAmount);
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        if (target.IsOfTag("noheal")) return;

        // Routing through TakeHeal applies the target's heal pipeline and stat tracking.
        target.GetComponent<Health>()?.TakeHeal(new DamagePayload(healAttribute.Value, owner));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        healAttribute = new AttributeValue(HealAmount + attributeController.GetLevel() * HealPerLevel) + attributeController.GetAttribute("heal");
    }
}
