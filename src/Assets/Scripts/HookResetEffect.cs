/*
 * Triggers a DeepFishing respawn at the spot recorded by LoadAttributes, at most once per load.
 * LoadAttributes clears the used flag and stores this object's position.
 */
using UnityEngine;

public class HookResetEffect : EffectBase
{
    private bool used;
    private Vector2 position;
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (used) return;
        used = true;
        DeepFishing.Instance.TriggerRespawn(position);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        used = false;
        position = transform.position;
    }
}
