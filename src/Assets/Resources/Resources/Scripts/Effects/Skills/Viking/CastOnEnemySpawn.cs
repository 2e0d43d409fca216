/*
 * While enabled, applies a list of effects to every enemy that the combat spawner reports through
 * its static OnEnemySpawn event. This entity is the owner and its GameObject is the activator.
 */
using System.Collections.Generic;
using UnityEngine;

public class CastOnEnemySpawn : MonoBehaviour
{
    [SerializeField]
    private List<EffectBase> effects = new List<EffectBase>();

    private EntityController entityController;
    private AttributeController attributeController;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void OnEnable()
    {
        CombatSpawner.OnEnemySpawn += Cast;
    }

    private void OnDisable()
    {
        CombatSpawner.OnEnemySpawn -= Cast;
    }

    private void Cast(EntityController enemyEntity)
    {
        effects.ForEach(x =>
        {
            // Attributes are reloaded before each activation, so every spawn uses the entity's
            // stats at that moment.
            x.LoadAttributes(attributeController);
            x.Activate(enemyEntity, entityController, gameObject);
        });
    }
}
