/*
 * Builds a chain of up to jumps targets. It starts at the hit target and each hop moves to a
 * random unit within jumpRange of the last one that is not already in the chain. The nested
 * effects then run on every chained target in order, and a link effect is drawn from the owner, or
 * the activator, through them. LoadAttributes fixes the team filter the radius search uses.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Utility;

public class ChainLightningEffect : EffectBase
{
    [SerializeField]
    private int jumps = 4;
    [SerializeField]
    private float jumpRange = 1.5f;
    
    //The rest is stuff we are going to use to force some interactions with the rest
    [SerializeField] private TargetType targetType;
    [SerializeField]
    List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] private LinkFXEffect linkFXEffect;
    
    /// <summary>
    /// Chain in hop order. It is reused across activations and cleared at the start of each one.
    /// </summary>
    private List<EntityController> jumpedTargets = new List<EntityController>();

    /// <summary>
    /// -1 for TargetType.All, otherwise the loading entity's team. It is passed with the allies
    /// flag to the radius search.
    /// </summary>
    private int team;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if(!target)
            return;
        
        jumpedTargets.Clear();
        jumpedTargets.Add(target);
        // The first target counts as one hop, so jumps = 4 gives at most 4 targets.
        JumpToNext(jumps - 1, target);
        var jumpLocations = new Vector3[jumpedTargets.Count];
        for (var i = 0; i < jumpedTargets.Count; i++)
        {
            var jTarget = jumpedTargets[i];
            jumpLocations[i] = jTarget.transform.position;
            effects.ForEach(x=>x.Activate(jTarget, owner, activator));
        }
        // Without an owner, the link starts from the activator.
        var from = owner ? owner.transform : activator.transform;
        
        var toDoList = jumpedTargets.Select(x => x.transform).ToList();
        
        // Ends any earlier link before drawing the new one.
        linkFXEffect.EndLink();
        linkFXEffect.CreateLink(from, toDoList);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        EntityController entity = attributeController.GetComponent<EntityController>();
        team = targetType == TargetType.All ? -1 : entity.Team;
        effects.ForEach(x=>x.LoadAttributes(attributeController));
    }

    private void JumpToNext(int remainingJumps, EntityController lastJumped)
    {
        if(remainingJumps <= 0)
            return;
        var allies = targetType == TargetType.Ally;
        if (!TargetSelectionHelper.GetAllUnitsInRadius(lastJumped.transform.position, jumpRange,out var list, team, allies))
        {
            return;
        }

        // Drops already chained units so the chain never revisits one. The chain ends early when
        // no candidate is left.
        foreach (var entity in jumpedTargets)
        {
            list.Remove(entity);
        }
        if(list.IsEmpty())
            return;
        var target = list.Random();
        jumpedTargets.Add(target);
        remainingJumps--;
        JumpToNext(remainingJumps, target);
    }
}
