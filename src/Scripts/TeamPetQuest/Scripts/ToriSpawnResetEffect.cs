/*
 * One-shot effect that asks the ToriSpawner for a respawn; after firing it stays inert until
 * LoadAttributes rearms it.
 */
using UnityEngine;

public class ToriSpawnResetEffect : EffectBase
{
    private bool used;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (used)
            return;
        used = true;

        ToriSpawner.Instance.TriggerRespawn();
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        used = false;
    }
}
