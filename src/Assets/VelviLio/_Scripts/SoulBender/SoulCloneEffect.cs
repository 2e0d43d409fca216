/*
 * Spawns a shadow copy of a hero target beside it on the owner's team, at the level read in
 * LoadAttributes, and runs the summon effects on the copy. Targets with no HeroDataRef or no
 * shadow entity are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoulCloneEffect : EffectBase
{
    [SerializeField] private List<EffectBase> effectsOnSummon = new List<EffectBase>();

    private int level;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !owner) return;
        if (!target.TryGetComponent(out HeroDataRef reference)) { return; }
        if (!reference.ShadowHeroEntity) { return; }

        // The copy appears 2 units from the target toward the owner, so an owner at (0, 0) and a
        // target at (5, 0) give (3, 0).
        Vector3 directionEffect = owner.transform.position - target.transform.position;
        directionEffect = directionEffect.normalized;
        directionEffect *= 2;

        var summon = GameObject.Instantiate(reference.ShadowHeroEntity, target.transform.position + directionEffect, Quaternion.identity, null);
        summon.LinkTeam(owner);

        summon.GetComponent<AttributeController>()?.SetLevel(level);

        summon.gameObject.SetActive(true);

        Health heroHealth = summon.GetComponent<Health>();
        if(heroHealth)
        {
            heroHealth.IsHero = false;
        }

        foreach (var effect in effectsOnSummon)
        {
            effect.Activate(summon, owner, activator);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // Activate uses this level, so attributes must be loaded first or the copy gets level 0.
        level = attributeController.GetLevel();

        foreach (var effect in effectsOnSummon)
            effect.LoadAttributes(attributeController);
    }
}
