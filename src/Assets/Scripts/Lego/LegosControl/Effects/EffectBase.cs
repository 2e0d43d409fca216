/*
 * An abstract effect component that reads its values from an attribute controller and activates on
 * a target for an owner.
 */
using UnityEngine;

public abstract class EffectBase : MonoBehaviour
{
    public abstract void Activate(EntityController target, EntityController owner, GameObject activator = null);

    public abstract void LoadAttributes(AttributeController attributeController);
}
