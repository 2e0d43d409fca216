/*
 * Ignores its target and tells the linked CupidUltArrowLoader that a pair formed. It passes
 * whether this is the boss variant, which grants 4 stacks instead of 1.
 */
using UnityEngine;

public class CupidUltLoadEffect : EffectBase
{
    [SerializeField] private bool bossActivation;
    [SerializeField] private CupidUltArrowLoader cupidUltArrow;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        cupidUltArrow.PairFormed(bossActivation);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
