/*
 * Effect that ignores its target and advances the woodlands quest through the synergy manager's
 * UpdateQuest.
 */
using UnityEngine;

public class WoodlandsEffect : EffectBase
{
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        WoodlandsSynergyManager.Instance.UpdateQuest();
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
