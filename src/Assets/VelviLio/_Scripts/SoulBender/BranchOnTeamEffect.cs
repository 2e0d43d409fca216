/*
 * Chooses between two effect lists by team. It compares the original team of the owner, or of the
 * target when useOwnerTeam is off, with trueTeam. The matching list then runs with the same
 * target, owner and activator.
 */
using System.Collections.Generic;
using UnityEngine;

public class BranchOnTeamEffect : EffectBase
{
    [SerializeField] private int trueTeam = 1;
    [SerializeField] private bool useOwnerTeam = true;
    [SerializeField] private List<EffectBase> trueEffects = new List<EffectBase>();
    [SerializeField] private List<EffectBase> falseEffects = new List<EffectBase>();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        EntityController reference = useOwnerTeam ? owner : target;
        // A null reference entity runs neither list.
        if (!reference) { return; }
        if(reference.OriginalTeam == trueTeam)
        {
            trueEffects.ForEach(x => x.Activate(target, owner, activator));
        }
        else
        {
            falseEffects.ForEach(x => x.Activate(target, owner, activator));
        }
    }

    /// <summary>
    /// Both lists get attributes, since either one may run.
    /// </summary>
    public override void LoadAttributes(AttributeController attributeController)
    {
        trueEffects.ForEach(x => x.LoadAttributes(attributeController));
        falseEffects.ForEach(x => x.LoadAttributes(attributeController));
    }
}
