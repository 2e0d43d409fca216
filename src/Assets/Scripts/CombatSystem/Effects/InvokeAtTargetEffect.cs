/*
 * Spawns a copy of a configured entity prefab at a target's position and then runs child effects
 * on the new entity. When no owner is passed, LoadAttributes must run first: it caches the
 * caster's team, party position and attributes for DirectInvoke to fall back on. It also sets the
 * prefab's level to the caster's, so new copies start at that level.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvokeAtTargetEffect : EffectBase
{
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] private EntityController summonedEntityRef;
    [SerializeField] private bool allowInvokeOnActivator;
    [SerializeField] private bool copyAttributes;

    /// <summary>
    /// Added to the invoke position before the position is clamped.
    /// </summary>
    public Vector3 SummonOffset { get; set; }

    /// <summary>
    /// Snapshot taken by LoadAttributes. It is used only when copyAttributes is set and no live
    /// AttributeController was cached.
    /// </summary>
    private Dictionary<string, AttributeValue> copiedAttributes = new Dictionary<string, AttributeValue>();
    private int team;
    private int position;

    private AttributeController attributeController;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!summonedEntityRef) return;
        // Needs a target, or an activator when allowInvokeOnActivator is set. When both exist, the
        // target's position wins.
        if (!target && !(allowInvokeOnActivator && activator)) return;

        var invokePos = target ? target.transform.position : activator.transform.position;
        DirectInvoke(invokePos, owner, activator);
    }

    public void DirectInvoke(Vector3 invokePos, EntityController owner = null, GameObject activator = null)
    {
        if (!summonedEntityRef) return;

        // Clamp summoned entity inside of the screen view, so that it's always clickable
        var clampedPosition = CombatSpawner.Instance.ClampToScreen(invokePos + SummonOffset);

        EntityController summonedEntity = Instantiate(summonedEntityRef,
            clampedPosition,
            Quaternion.identity);

        // With an owner, the summon joins the owner's team. Otherwise it uses the team and party
        // position cached by LoadAttributes.
        if (owner) summonedEntity.LinkTeam(owner);
        else
        {
            summonedEntity.SetTeam(team);
            summonedEntity.DefinePartyDataPosition(position);
        }

        // Start attributes
        var summonAttributeController = summonedEntity.GetComponent<AttributeController>();
        if (summonAttributeController && copyAttributes)
        {
            // A cached live controller is handed over with SetNewOwner, and the dictionary copy is
            // only the fallback.
            if (attributeController)
            {
                summonAttributeController.SetNewOwner(attributeController);
            }
            else
            {
                summonAttributeController.CloneAttributes(copiedAttributes);
            }
        }
        // The entity is activated only after team and attributes are set, so child effects see it
        // fully configured.
        summonedEntity.gameObject.SetActive(true);
        effects.ForEach(x => x.Activate(summonedEntity, owner, activator));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        if (!summonedEntityRef) return;

        effects.ForEach(x => x.LoadAttributes(attributeController));

        var ownerEntityController = attributeController?.gameObject.GetComponentPlugged<EntityController>();
        // If the caster has no EntityController, team, position, level and attributes keep their
        // earlier values.
        if (!ownerEntityController) return;
        team = ownerEntityController.Team;
        position = ownerEntityController.GetPartyDataPosition();

        // This reads the prefab reference, not an instance, so the level set here carries into
        // every later copy.
        var newUnitAttributes = summonedEntityRef.GetComponent<AttributeController>();
        if (!newUnitAttributes) return;
        newUnitAttributes.SetLevel(attributeController.GetLevel());
        // Without copyAttributes, neither the controller nor the snapshot is stored, and
        // DirectInvoke skips attribute setup.
        if (!copyAttributes) return;
        this.attributeController = attributeController;
        copiedAttributes = attributeController.GetAttributeValues();
    }

    /// <summary>
    /// Swapping the prefab keeps any team and attributes cached by the previous LoadAttributes.
    /// </summary>
    public void SetSummonedEntity(EntityController newEntity)
    {
        summonedEntityRef = newEntity;
    }
}
