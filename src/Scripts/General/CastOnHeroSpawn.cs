/*
 * On each hero spawn reported by the party, applies the configured effects to that hero, with this
 * object as the source. References are found in Awake and the subscription is made in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class CastOnHeroSpawn : MonoBehaviour
{
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    private EntityController entityController;
    private AttributeController attributeController;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start()
    {
        PartyController.Instance.OnHeroSpawn += Cast;
    }

    private void Cast(EntityController target)
    {
        // Every effect gets this object's attribute controller before any effect is activated, and
        // this repeats on each spawn.
        effects.ForEach(x => x.LoadAttributes(attributeController));
        effects.ForEach(x => x.Activate(target, entityController, gameObject));
    }
}
