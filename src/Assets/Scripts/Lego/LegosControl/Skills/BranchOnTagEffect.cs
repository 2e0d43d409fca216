/*
 * An effect that checks a tag on the target, or on the owner when checkOwnerInstead is set, then
 * runs effectsTrue or effectsFalse. The child effects always receive the original target and
 * owner, whichever entity was checked.
 */
using System.Collections.Generic;
using UnityEngine;

public class BranchOnTagEffect : EffectBase
{
    [SerializeField]
    private string activeTag = "";
    [SerializeField]
    private bool checkOwnerInstead = false;
    [SerializeField]
    private List<EffectBase> effectsTrue= new List<EffectBase>();
    [SerializeField]
    private List<EffectBase> effectsFalse = new List<EffectBase>();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        EntityController trueTarget;

        if(checkOwnerInstead) { 
            trueTarget = owner;
        } 
        else {
            trueTarget = target;
        }

        // A missing entity to check runs neither list.
        if(!trueTarget) { return; }
        
        if(trueTarget.IsOfTag(activeTag)) {
            effectsTrue.ForEach(x => x.Activate(target, owner, activator));
        }
        else {
            effectsFalse.ForEach(x => x.Activate(target, owner, activator));
        }
    }

    /// <summary>
    /// Both lists get attributes, since either may run later.
    /// </summary>
    public override void LoadAttributes(AttributeController attributeController)
    {
        effectsTrue.ForEach(x => x.LoadAttributes(attributeController));
        effectsFalse.ForEach(x => x.LoadAttributes(attributeController));
    }
}
