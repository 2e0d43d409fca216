using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object that contains all the information for a damage instance one entity would deal to another.
/// </summary>
public class DamagePayload
{
    public float Value;

    public EntityController Owner;
    public EntityController Target;

    public bool IsCrit;
    public Color ColorOverride = Color.red;

    /// <summary>
    /// -1 stays until SetOwner receives a non-null owner.
    /// </summary>
    public int OwnerPosition = -1;

    public bool IsLethal = true;

    public List<string> Tags = new List<string>();

    /// <summary>
    /// Constructor without any value
    /// </summary>
    public DamagePayload()
    {
    }

    /// <summary>
    /// Constructor with value to make things quick
    /// </summary>
    /// <param name="damageValue">Damage the payload will contain</param>
    public DamagePayload(float damageValue)
    {
        this.Value = damageValue;
    }

    /// <summary>
    /// Constructor with value and owner
    /// </summary>
    /// <param name="damageValue">Damage the payload will contain</param>
    /// <param name="owner">Entity that is initiating this payload</param>
    public DamagePayload(float damageValue, EntityController owner)
    {
        this.Value = damageValue;
        this.SetOwner(owner);
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="damagePayloadToCopy">Reference of the object to be copied.</param>
    public DamagePayload(DamagePayload damagePayloadToCopy)
    {
        this.Value = damagePayloadToCopy.Value;
        this.ColorOverride = damagePayloadToCopy.ColorOverride;
        this.Owner = damagePayloadToCopy.Owner;
        this.Target = damagePayloadToCopy.Target;
        this.OwnerPosition = damagePayloadToCopy.OwnerPosition;
        this.IsLethal = damagePayloadToCopy.IsLethal;
        this.IsCrit = damagePayloadToCopy.IsCrit;
        // Tags is shared by reference, not copied, so editing the copy's tags also edits the
        // original's.
        this.Tags = damagePayloadToCopy.Tags;
    }

    /// <summary>
    /// Setter for both the owner and the index value
    /// </summary>
    /// <param name="owner">Entity controller of the type villian or hero</param>
    public void SetOwner(EntityController owner)
    {
        // A null owner leaves Owner and OwnerPosition as they were.
        if(!owner)
            return;

        this.Owner = owner;
        this.OwnerPosition = owner.partyDataPosition;
    }
}
