/*
 * Skill that applies its effect list to one randomly picked unit within range. TrySkill queries
 * TargetSelectionHelper according to mode. It drops units tagged king when ignoreKing is set, and
 * units carrying any tag in ignoreTags. It then activates every effect on a random survivor, and
 * fails when either the query or the filtering leaves nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetRandomLegoSkill : BaseSkill
{
    [SerializeField] private float range = 10f;
    [SerializeField, Tooltip("1: Target enemies | 2: Target allies | 3: Target all"), Range(1, 3)] private int mode = 1;
    [SerializeField] private List<string> ignoreTags = new List<string>();
    [SerializeField] private bool ignoreKing;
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
        cooldown = 0f;

        // Mode 3 passes -1 instead of the caster's team, and only mode 2 sets the following flag
        // to true; mode 1 passes the team with the flag false.
        if(!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, range, out List<EntityController> targets, mode == 3 ? -1 : entity.Team, mode == 2, false))
        return false;

        if(ignoreKing)
        targets = targets.Where(x=>!x.IsOfTag("king")).ToList();
        
        foreach (string tag in ignoreTags)
        {
            // Each tag builds a fresh filtered list, so the result excludes units carrying any of
            // the listed tags.
            targets = targets.Where(x=>!x.IsOfTag(tag)).ToList();
        }

        // Filtering can empty a list the helper returned as non-empty, so this second check is
        // needed before picking.
        if(targets.IsEmpty()) return false;

        EntityController target = targets.Random();

        foreach (EffectBase effect in effects)
        {
            effect.LoadAttributes(attributeController);
            effect.Activate(target, entity, gameObject);
        }

        OnSkillActivated?.Invoke();
        return true;
    }
}
