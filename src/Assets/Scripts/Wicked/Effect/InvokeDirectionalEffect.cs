/*
 * Spawns an instance of a prefab entity at a fixed distance from the owner, clamped to the screen.
 * It is placed toward the target, or in a random direction when there is no distinct target. The
 * new entity is joined to the owner's team, activated, and then the follow-up effects run on it.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvokeDirectionalEffect : EffectBase
{
    [SerializeField] private float invokeDistance = 1;
    [SerializeField] private EntityController invokedEntityRef;
    [SerializeField] private List<EffectBase> effects = new();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!owner)
        {
            return;
        }

        var position = owner.transform.position;

        //No target or same as target: Use random direction
        if (!target || target == owner)
        {
            // A zero-length random offset normalizes to zero, which places the entity at the
            // owner's position.
            position += (Vector3)Random.insideUnitCircle;
        }
        //Else use owner->target direction
        else
        {
            position += target.transform.position - owner.transform.position;
        }

        // Only the direction survives normalization. A target 5 units to the right with
        // invokeDistance 1 spawns the entity 1 unit to the owner's right.
        InvokeAtPosition(owner.transform.position + (position - owner.transform.position).normalized * invokeDistance, owner, activator);
    }

    public void InvokeAtPosition(Vector3 direction, EntityController owner, GameObject activator)
    {
        // The vector is used as a world position and clamped to the screen.
        var spawnPosition = CombatSpawner.Instance.ClampToScreen(direction);
        var entity = Instantiate(invokedEntityRef, spawnPosition, Quaternion.identity);
        // The team is linked before the entity is activated and before any follow-up effect sees
        // it.
        entity.LinkTeam(owner);
        entity.gameObject.SetActive(true);
        effects.ForEach(x => x.Activate(entity, owner, activator));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
