/*
 * Effect that ignores its target and starts the referenced FadeAndDie with default arguments,
 * doing nothing when no reference is assigned.
 */
using UnityEngine;

public class TriggerFadeAndDieEffect : EffectBase
{
    [SerializeField] private FadeAndDie fadeAndDieRef;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!fadeAndDieRef)
            return;

        fadeAndDieRef.Activate();
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
