/*
 * Makes sure a BarrageFXEntrance exists under the combat canvas, creating one from the prefab if
 * needed, and activates it for a set duration. Target and owner are not used.
 */
using UnityEngine;

public class BarrageCornerCuteEffect : EffectBase
{
    [SerializeField]
    private BarrageFXEntrance effectToSpawnPrefab = null;
    [SerializeField]
    private float duration = 5;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!BarrageFXEntrance.Instance)
        {
            // Instance is read again on the next line, so the spawned object must have registered
            // itself by then.
            Instantiate(effectToSpawnPrefab, CombatCanvas.Pivot);
        }

        BarrageFXEntrance.Instance.Activate(duration);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
