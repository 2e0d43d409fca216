/*
 * A pickup that fires its effects on the unit that touches its 2D trigger, if that unit passes the
 * team and tag filters, and then destroys itself. Each effect gets the pickup's attributes loaded
 * first, and the pickup's entity is the owner. When autoCollectOnEnd is set, it also listens for
 * CombatSpawner's before-combat-end event and fires the effects with a null target.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectibleBehaviour : MonoBehaviour
{
    /// <summary>
    /// Value 3 matches neither team check below, so units of every team pass.
    /// </summary>
    [Tooltip("1: Target enemies | 2: Target allies | 3: Target all")] [Range(1, 3)] [SerializeField] private int targetingType = 1;
    [SerializeField] private List<string> obligatoryTags = new List<string>();
    [SerializeField] private List<string> bannedTags = new List<string>();
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] private bool autoCollectOnEnd;
    private EntityController entityController;
    private AttributeController attributeController;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable means a destroyed or disabled pickup
        // no longer receives the combat-end call.
        if (autoCollectOnEnd) CombatSpawner.Instance.OnBeforeCombatEnd += ForceActivation;
    }

    private void OnDisable()
    {
        if (autoCollectOnEnd) CombatSpawner.Instance.OnBeforeCombatEnd -= ForceActivation;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(!other) return;
        if (!other.TryGetComponent(out EntityController target)) return;
        if (target.Type != EntityType.Unit) return;
        if (targetingType == 1 && target.Team == entityController.Team) return;
        if (targetingType == 2 && target.Team != entityController.Team) return;
        // Every obligatory tag must be present, while any single banned tag rejects the unit.
        if (!obligatoryTags.IsEmpty())
        {
            foreach (var obligatoryTag in obligatoryTags)
            {
                if (!target.IsOfTag(obligatoryTag)) return;
            }
        }
        
        foreach (var bannedTag in bannedTags)
        {
            if (target.IsOfTag(bannedTag)) return;
        }
        
        TriggerEffects(target);
    }

    private void TriggerEffects(EntityController target)
    {
        foreach (var effect in effects)
        {
            // Attributes are loaded right before each activation, so each effect sees the pickup's
            // current values.
            effect.LoadAttributes(attributeController);
            effect.Activate(target,entityController,gameObject);
        }
        
        // Runs after all effects, including the forced case, so the pickup is used once.
        Destroy(gameObject);
    }

    private void ForceActivation()
    {
        // Effects that return early on a missing target, such as the ones in this document, do
        // nothing on this path.
        TriggerEffects(null);
    }
}
