/*
 * Sends activations and attribute loading to one of two effect lists, depending on the current
 * difficulty. The active list is used when DifficultyManager.Instance.Difficulty is at least
 * difficultyActive, and the inactive list otherwise. Both methods test the difficulty separately.
 */
using System.Collections.Generic;
using UnityEngine;

public class DifficultySplitEffect : EffectBase
{
    [SerializeField, Range(0,2)]
    private int difficultyActive = 2;
    [SerializeField]
    private List<EffectBase> activeEffects = new List<EffectBase>();
    [SerializeField]
    private List<EffectBase> inactiveEffects = new List<EffectBase>();


    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // With difficultyActive 0, the active list is always chosen for non-negative difficulty
        // values.
        if (DifficultyManager.Instance.Difficulty >= difficultyActive)
        {
            activeEffects.ForEach(x => x.Activate(target, owner, activator));
        }
        else
        {
            inactiveEffects.ForEach(x => x.Activate(target, owner, activator));
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // Only the branch chosen at load time receives attributes, so a difficulty change between
        // loading and activation reaches a list that was never loaded.
        if (DifficultyManager.Instance.Difficulty >= difficultyActive)
        {
            activeEffects.ForEach(x => x.LoadAttributes(attributeController));
        }
        else
        {
            inactiveEffects.ForEach(x => x.LoadAttributes(attributeController));
        }
    }
}
