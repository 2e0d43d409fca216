/*
 * Skill that applies its effect list to the unit farthest from the caster among those
 * TargetSelectionHelper finds within range. TrySkill gathers the candidates and scans them for the
 * largest distance. It then loads attributes into each effect and activates it on the chosen unit.
 * It returns false only when the helper reports nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetFarthestLegoSkill : BaseSkill
{
    [SerializeField] private float range = 10f;
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    private AttributeController attributeController;
    private EntityController entity;
    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0f;

        // A false result from the helper ends the skill before any effect runs.
        if(!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, range, out List<EntityController> targets, entity.Team, false, false))
        return false;

        Vector3 pos = transform.position;
        // Relies on a true result coming with at least one unit, because the scan seeds itself
        // with the first entry.
        EntityController candidate = targets[0];
        float bestDistance = Vector3.Distance(pos, candidate.transform.position);
        
        for(int i = 1; i < targets.Count; i++)
        {
            float distance = Vector3.Distance(pos, targets[i].transform.position);
            // The strict comparison keeps the earlier unit on a tie: with distances 3, 7 and 7,
            // the second unit wins.
            if(distance > bestDistance)
            {
                candidate = targets[i];
                bestDistance = distance;
            }
        }

        foreach (EffectBase effect in effects)
        {
            effect.LoadAttributes(attributeController);
            effect.Activate(candidate, entity, gameObject);
        }

        OnSkillActivated?.Invoke();
        return true;
    }
}
