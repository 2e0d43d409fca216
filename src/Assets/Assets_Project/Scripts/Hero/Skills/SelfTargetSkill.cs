/*
 * A skill that always succeeds. It works out its cooldown from recovery, then for each listed
 * effect loads attributes and activates it, using the hero's EntityController as both target and
 * owner. Finally it raises OnSkillActivated.
 */
using System.Collections.Generic;
using UnityEngine;

//Any skill that is activated on the hero at a certain condition.
public class SelfTargetSkill : BaseSkill
{
    [SerializeField] private AttributeValue recovery = new AttributeValue(1f);
    
    [SerializeField] private List<EffectBase> effects;

    private AttributeController attributeController;

    private EntityController entity;
    private GraphicsContainer graphicsContainer;
    private float timer;

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    public override bool TrySkill(out float cooldown)
    {
        // If Awake found no AttributeController, the cooldown is 0.
        cooldown = attributeController ? attributeController.CalculateCooldown(recovery) : 0;
        foreach (var effect in effects)
        {
            effect.LoadAttributes(attributeController);
            effect.Activate(entity, entity, gameObject);
        }

        OnSkillActivated?.Invoke();
        return true;
    }
}
