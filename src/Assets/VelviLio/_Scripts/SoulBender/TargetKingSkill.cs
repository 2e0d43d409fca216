/*
 * Skill that applies its effects to the king, using the caster's attributes, when a king exists
 * within range of the caster; otherwise it fails with no cooldown.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetKingSkill : BaseSkill
{
    [SerializeField] private float range = 30;
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();

    private AttributeController attributeController;
    private EntityController entity;

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, range);
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;

        if (!KingController.Instance) { return false; }
        // Distance is measured on x and y only.
        if (Vector2.Distance(transform.position, KingController.Instance.transform.position) > range) { return false; }

        // This local holds the king, while this.entity below is the caster, passed as owner.
        var entity = KingController.Instance.GetComponent<EntityController>();

        foreach (var effect in effects)
        {
            // Attributes are reloaded into each effect on every cast, so current values apply.
            effect.LoadAttributes(attributeController);
            effect.Activate(entity, this.entity, gameObject);
        }

        OnSkillActivated?.Invoke();
        return true;
    }
}
