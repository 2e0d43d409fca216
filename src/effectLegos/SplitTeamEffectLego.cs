/*
 * Splits an effect between allies and enemies: targets on the owner's team get alliedEffects and
 * others get enemyEffects. When no owner is passed, the target is compared with the team saved
 * from the EntityController beside the AttributeController.
 */
using System.Collections.Generic;
using UnityEngine;

public class SplitTeamEffectLego : EffectBase {

    [SerializeField] private List<EffectBase> alliedEffects;
    [SerializeField] private List<EffectBase> enemyEffects;
    
    /// <summary>
    /// Remains -1 if LoadAttributes never runs or finds no EntityController.
    /// </summary>
    private int savedTeam = -1;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        bool sameTeam = (owner != null) ? target.Team == owner.Team : target.Team == savedTeam;

        if (sameTeam)
        {
            foreach (var effect in alliedEffects)
                effect.Activate(target, owner, activator);
        }
        else
        {
            foreach (var effect in enemyEffects)
                effect.Activate(target, owner, activator);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        var ec = attributeController.GetComponent<EntityController>();
        if (ec)
        {
            savedTeam = ec.Team;
        }
        foreach (var effect in alliedEffects)
            effect.LoadAttributes(attributeController);

        foreach (var effect in enemyEffects)
            effect.LoadAttributes(attributeController);
    }

}
