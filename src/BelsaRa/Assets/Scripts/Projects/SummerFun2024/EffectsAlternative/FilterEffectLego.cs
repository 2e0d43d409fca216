/*
 * Passes activation on to its effects only if the target and owner checks pass. Each check can be
 * flipped by its reverse flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class FilterEffectLego : EffectBase
{
    [SerializeField]
    private bool requireTarget = true;
    [SerializeField]
    private bool reverseTarget = false;
    [SerializeField]
    private bool requireOwner = false;
    [SerializeField]
    private bool reverseOwner = false;
    [SerializeField]
    private List<EffectBase> effects = new List<EffectBase>();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // The condition is "required and missing" compared against reverse. With defaults, a
        // missing target blocks the effects. With reverse on, they run only when the target is
        // missing. With require off and reverse on, they never run.
        if ((requireTarget && !target) != reverseTarget)
        {
            return;
        }
        if ((requireOwner && !owner) != reverseOwner)
        {
            return;
        }

        foreach (var item in effects)
        {
            item.Activate(target, owner, activator);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach (var item in effects)
        {
            item.LoadAttributes(attributeController);
        }
    }
}
