/*
 * Adds tagToAdd to the target's Tags only when the target exists and IsOfTag reports it absent, so
 * the tag is never added twice.
 */
using UnityEngine;

public class RealTaggerEffect : EffectBase
{
    [SerializeField] private string tagToAdd = "dum";
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (target && !target.IsOfTag(tagToAdd)) target.Tags.Add(tagToAdd);
    }
    
    public override void LoadAttributes(AttributeController attributeController) { }
}
