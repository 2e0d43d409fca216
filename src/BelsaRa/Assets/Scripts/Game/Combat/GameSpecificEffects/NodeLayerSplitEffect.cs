/*
 * Chooses one of four effect lists from MapGlobalInfo.actualLayer and uses it for both activation
 * and attribute loading. Layers 14 and up use tier 4, layers 9 to 13 use tier 3, layers 4 to 8 use
 * tier 2, and anything below 4 uses tier 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeLayerSplitEffect : EffectBase
{
    [SerializeField]
    private List<EffectBase> tier1Effects = new List<EffectBase>();

    [SerializeField]
    private List<EffectBase> tier2Effects = new List<EffectBase>();

    [SerializeField]
    private List<EffectBase> tier3Effects = new List<EffectBase>();

    [SerializeField]
    private List<EffectBase> tier4Effects = new List<EffectBase>();


    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // The checks run from the highest threshold down, so each layer matches exactly one tier;
        // layer 10 fails the first test and lands in tier 3.
        if (MapGlobalInfo.actualLayer >= 14)
        {
            tier4Effects.ForEach(x => x.Activate(target, owner, activator));
        }
        else if (MapGlobalInfo.actualLayer >= 9)
        {
            tier3Effects.ForEach(x => x.Activate(target, owner, activator));
        }
        else if (MapGlobalInfo.actualLayer >= 4 )
        {
            tier2Effects.ForEach(x => x.Activate(target, owner, activator));
        }
        else
        {
            tier1Effects.ForEach(x => x.Activate(target, owner, activator));
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // The same thresholds as Activate decide which list loads, so changing one set of numbers
        // without the other would fire effects that were never loaded.
        if (MapGlobalInfo.actualLayer >= 14)
        {
            tier4Effects.ForEach(x => x.LoadAttributes(attributeController));
        }
        else if (MapGlobalInfo.actualLayer >= 9)
        {
            tier3Effects.ForEach(x => x.LoadAttributes(attributeController));
        }
        else if (MapGlobalInfo.actualLayer >= 4)
        {
            tier2Effects.ForEach(x => x.LoadAttributes(attributeController));
        }
        else
        {
            tier1Effects.ForEach(x => x.LoadAttributes(attributeController));
        }
    }
}
