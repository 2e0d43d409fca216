/*
 * Picks one allied unit in range and applies the effects to it. Units already carrying buffIdNew,
 * units tagged noheal and, optionally, pets are left out. The unit with the most weighted missing
 * health wins.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetDruidHealSkill : BaseSkill
{
    [SerializeField] private List<EffectBase> effects;
    [SerializeField] private string buffIdNew = "";
    [SerializeField] private float range = 30;
    [SerializeField] private bool typePriority = true;
    [SerializeField] private bool canTargetPets = true;
    
    private AttributeController attributeController;
    private EntityController entityController;
    private GraphicsContainer graphicsContainer;
    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    public override bool TrySkill(out float cooldown)
    {
        // Cooldown is always reported as zero, and the return value tells whether anything was
        // cast.
        cooldown = 0.0f;
        List<EntityController> playerList;
        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, range, out playerList, 
                entityController.Team,matchTeam: true)) return false;
        playerList = playerList
            .Where(a => !a.GetComponent<BuffController>().TryGetBuff(buffIdNew, out _))
            .Where(a => !a.IsOfTag("noheal")).ToList();
        if (!canTargetPets)
        {
            playerList = playerList.Where(x => !x.IsOfTag("pet")).ToList();
        }
        if (playerList.IsEmpty()) return false;
        // Each comparison keeps the unit with more missing health, scaled by 1.5 for king and 0.5
        // for pet when typePriority is on, and a tie keeps the earlier unit. For example, a king
        // at 80% (0.2 × 1.5 = 0.3) beats a plain unit at 75% (0.25), while a pet at 40% (0.6 × 0.5
        // = 0.3) only ties the king.
        var (target, targetHealth) = playerList.Select(targetEntity => (targetEntity, targetEntity.GetComponent<Health>()))
            .Aggregate((a, b) =>
            {
                var aMissingHP = a.Item2.GetPercentage();
                var bMissingHP = b.Item2.GetPercentage();
                aMissingHP = 1.0f - aMissingHP;
                bMissingHP = 1.0f - bMissingHP;
                if (typePriority)
                {
                    if (a.Item1.IsOfTag("king"))
                    {
                        aMissingHP *= 1.5f;
                    } else if (a.Item1.IsOfTag("pet"))
                    {
                        aMissingHP *= 0.5f;
                    }

                    if (b.Item1.IsOfTag("king"))
                    {
                        bMissingHP *= 1.5f;
                    } else if (b.Item1.IsOfTag("pet"))
                    {
                        bMissingHP *= 0.5f;
                    }
                }
                return aMissingHP < bMissingHP ? b : a;
            });
        // If the winner is at full health, nothing is cast and false is returned.
        if (targetHealth.GetPercentage() >= 1.0f) return false;
        foreach (var effect in effects)
        {
            // Attributes are reloaded before each activation so the effects use the caster's
            // current stats.
            effect.LoadAttributes(attributeController);
            effect.Activate(target, entityController, entityController.gameObject);
        }
        return true;
    }
}
