/*
 * Picks one of two effect lists by tag. If the target carries any of the configured tags (default
 * "boss"), the success list runs; otherwise the fail list runs. Attributes are loaded into both
 * lists whichever branch later fires, and a null target runs neither.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnTagEffect : EffectBase
{
    [SerializeField] private List<string> tags = new() { "boss" };
    [SerializeField] private List<EffectBase> effects = new();
    [SerializeField] private List<EffectBase> effectsFail = new();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }
        bool isOfTag = false;
        // Stops at the first match, and an empty tag list always takes the fail branch.
        foreach (string tag in tags)
        {
            if (target.IsOfTag(tag))
            {
                isOfTag = true;
                break;
            }
        }
        List<EffectBase> activationList = isOfTag ? effects : effectsFail;
        foreach (EffectBase effect in activationList)
        {
            effect.Activate(target, owner, activator);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach (EffectBase effect in effects)
        {
            effect.LoadAttributes(attributeController);
        }

        foreach (EffectBase effect in effectsFail)
        {
            effect.LoadAttributes(attributeController);
        }
    }
}
