/*
 * Spawns a parasite entity as a child of the target, placed just past the activator and facing
 * from the target toward it. The parasite then gets a team and attribute values captured earlier
 * by LoadAttributes, and follow-up effects run on it. LoadAttributes must run before Activate, or
 * the fallback team, party position and copied attributes hold only their defaults.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvokeParasite : EffectBase
{
    [SerializeField] private EntityController parasiteEntityRef;
    [SerializeField] private List<EffectBase> effects = new();

    private Dictionary<string, AttributeValue> copiedAttributes = new();
    private int team;
    private int position;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !activator)
        {
            return;
        }

        var parent = target.transform;
        var direction = activator.transform.position - target.transform.position;
        // The spawn point is 0.1 units beyond the activator along the line from the target to the
        // activator.
        var spawnPosition = (direction.normalized * .1f) + activator.transform.position;
        var entity = Instantiate(parasiteEntityRef, spawnPosition, Quaternion.identity, parent);
        // Points the parasite's x axis from the target toward the activator.
        entity.transform.right = direction;

        var parasiteScale = entity.transform.localScale;
        // A parent with negative x scale would mirror its child, so the parasite's x scale is
        // negated to cancel it.
        parasiteScale.x *= parent.localScale.x < 0 ? -1 : 1;
        entity.transform.localScale = parasiteScale;

        if (owner)
        {
            //Attributes are handled by the actor during its creation
            entity.LinkTeam(owner);
        }
        else
        {
            // Without an owner, the team and party position saved by LoadAttributes are used
            // instead.
            entity.SetTeam(team);
            entity.DefinePartyDataPosition(position);
        }

        var attributeController = entity.GetComponent<AttributeController>();
        if (attributeController)
        {
            attributeController.CloneAttributes(copiedAttributes);
        }

        entity.gameObject.SetActive(true);
        effects.ForEach(x => x.Activate(entity, owner, activator));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        effects.ForEach(x => x.LoadAttributes(attributeController));

        // A null controller, or one with no entity, leaves the team, position and copied
        // attributes unchanged.
        var source = attributeController?.GetComponentPlugged<EntityController>();

        if (!source)
        {
            return;
        }

        team = source.Team;
        position = source.GetPartyDataPosition();

        var attInParasite = parasiteEntityRef.GetComponent<AttributeController>();

        if (!attInParasite)
        {
            return;
        }

        // The level is set on the referenced prefab's controller, so instances created from it
        // afterwards carry that level.
        attInParasite.SetLevel(attributeController.GetLevel());
        copiedAttributes = attributeController.GetAttributeValues();
    }
}
