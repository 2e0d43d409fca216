/*
 * Routes a target to one of two effect lists depending on whether it carries any listed tag.
 */
using System.Collections.Generic;
using UnityEngine;

public class IgnoreTagEffect : EffectBase
{
    [SerializeField] private bool invertConditional;
    [SerializeField] private List<string> tags = new List<string>();
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] private List<EffectBase> effectsFalse = new List<EffectBase>();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (target == null)
        {
            return;
        }

        if (Comparer(target))
        {
            effectsFalse.ForEach(x => x.Activate(target, owner, activator));
        } else
        {
            effects.ForEach(x => x.Activate(target, owner, activator));
        }
    }

    /// <summary>
    /// Without invertConditional, true means some listed tag matched; with it, true means none
    /// matched. True sends the target to effectsFalse, false to effects. An empty tag list returns
    /// invertConditional itself.
    /// </summary>
    private bool Comparer(EntityController target) 
    {
        var result = invertConditional;
        foreach (string tag in tags)
        {
            if (target.Tags.Contains(tag))
            {
                if (invertConditional == false) return true;
                result = false;
                break;
            }
        }
        return result;
    }
    

    public override void LoadAttributes(AttributeController attributeController)
    {
        effects.ForEach(x => x.LoadAttributes(attributeController));
        effectsFalse.ForEach(x => x.LoadAttributes(attributeController));
    }
}
