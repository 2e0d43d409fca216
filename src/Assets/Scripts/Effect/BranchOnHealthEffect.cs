/*
 * Runs one or both of two effect lists depending on the target's health percentage compared with a
 * threshold, and passes attribute loading on to every effect in both lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class BranchOnHealthEffect : EffectBase
{
    [SerializeField] [Range(0, 1)] private float splitPercent = 1;
    [SerializeField] private List<EffectBase> overEffects = new List<EffectBase>();
    [SerializeField] private List<EffectBase> underEffects = new List<EffectBase>();
    [SerializeField] private float splitTolerance;

    #region BaseClass

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        var targetHealth = target.GetComponent<Health>();
        if (!targetHealth) return;
        
        var percentage = targetHealth.GetPercentage();
        // The two checks are separate, so inside the tolerance band both lists fire. With
        // splitPercent 0.5 and tolerance 0.05, a percentage of 0.52 passes both 0.52 >= 0.45 and
        // 0.52 <= 0.55. With tolerance 0, exactly 0.5 also fires both lists.
        if (percentage >= splitPercent - splitTolerance)
            overEffects.ForEach(x => x.Activate(target,owner,activator));
        
        if (percentage <= splitPercent + splitTolerance)
            underEffects.ForEach(x => x.Activate(target,owner,activator));
    }
    
    public override void LoadAttributes(AttributeController attributeController)
    {
        // Attributes are loaded into both lists whichever branch later fires.
        overEffects.ForEach(x => x.LoadAttributes(attributeController));
        underEffects.ForEach(x => x.LoadAttributes(attributeController));
    }

    #endregion
}
