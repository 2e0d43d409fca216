/*
 * Adds one flat point of CureProgress to this object's attributes each time an entity tagged
 * "plagued" dies, listening to the global DeathTriggerManager event.
 */
using System.Collections;
using UnityEngine;

public class OnPlagueDeathListener : MonoBehaviour
{
    private EntityController entityController;
    private AttributeController attributeController;
    private bool init;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private IEnumerator Start()
    {
        // Waits one frame so that the manager can exist before subscribing.
        yield return null;

        // init is set only when OnEnable already subscribed, which keeps the handler from being
        // added twice.
        if (!init)
        {
            DeathTriggerManager.Instance.OnEntityDie += OnDeath;
        }
    }

    private void OnEnable()
    {
        if (DeathTriggerManager.Instance)
        {
            DeathTriggerManager.Instance.OnEntityDie += OnDeath;
            init = true;
        }
    }

    private void OnDisable()
    {
        DeathTriggerManager.Instance.OnEntityDie -= OnDeath;
    }

    private void OnDeath(EntityController dyingEntity)
    {
        if (!dyingEntity.Tags.Contains("plagued")) return;

        attributeController.AddAttributeValue("CureProgress", new AttributeValue(1, 0));
    }
}
