/*
 * Listens for deaths reported by DeathTriggerManager. For each non-skill entity that passes the
 * team and tag filters, it tries nextSkill and runs the effects on the dying entity, with this
 * object's entity as owner.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CastOnTeamDeath : MonoBehaviour
{
    [SerializeField] private int dyingTeam = 2;
    [SerializeField] private bool invert;
    [SerializeField] private List<string> bannedTags = new List<string>();
    [SerializeField] private BaseSkill nextSkill;
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();

    private EntityController entityController;
    private AttributeController attributeController;
    /// <summary>
    /// Start handles the first subscription. The flag keeps the first OnEnable, which runs before
    /// Start, from adding a second one, so only later re-enables subscribe there.
    /// </summary>
    private bool started;
    

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start()
    {
        started = true;
        DeathTriggerManager.Instance.OnEntityDie += Activate;
    }

    private void OnEnable()
    {
        if (started) DeathTriggerManager.Instance.OnEntityDie += Activate;
    }

    private void OnDisable()
    {
        DeathTriggerManager.Instance.OnEntityDie -= Activate;
    }

    private void Activate(EntityController dyingEntity)
    {
        if (dyingEntity.Type == EntityType.Skill) return;
        // With invert false it fires only for the dyingTeam team. For example, with team 2, a
        // dying team-1 unit gives false == false and returns. With invert true it fires only for
        // other teams.
        if ((dyingEntity.Team == dyingTeam) == invert) return;
        if (bannedTags.Any(b => dyingEntity.Tags.Contains(b))) return;

        nextSkill?.TrySkill(out _);
        foreach (var effect in effects)
        {
            // Attribute loading is skipped when the entity has no AttributeController, but the
            // effects still run.
            if (attributeController) effect.LoadAttributes(attributeController);
            effect.Activate(dyingEntity, entityController, gameObject);
        }
    }
}
