/*
 * Skill that picks one unit in range by health percentage and runs its effects on it, then can
 * face it and play the attack animation. Candidates are gathered by team, self is dropped unless
 * allowed, and units tagged "noheal" are excluded. With the default settings it targets the most
 * wounded friend, weights "king" units up and "pet" units down, and does not cast when even that
 * unit is at full health.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class TargetByHealthLegoSkill : BaseSkill
{
    [SerializeField] private bool lowestHealthFirst = true;
    [SerializeField] private bool prioritizeHeroes = true;
    [SerializeField] private bool targetFriends = true;
    [SerializeField] private bool targetSelf;
    [SerializeField] private bool castAnim = true;
    [SerializeField] private bool targetFullHealth;
    [SerializeField] private float range = 30;
    [SerializeField] private List<EffectBase> effects;

    private AttributeController attributeController;
    private EntityController entityController;
    private GraphicsContainer graphicsContainer;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    protected override void Start()
    {
        base.Start();
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;
        // A false result from the helper means the skill is not used, and cooldown stays 0.
        if(!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, range, out var possibleAllies, entityController.Team, targetFriends))
        {
            return false;
        }

        if (!targetSelf && targetFriends)
        {
            possibleAllies.Remove(entityController);
        }

        possibleAllies = possibleAllies.Where(targetEntity => !targetEntity.IsOfTag("noheal")).ToList();

        // Aggregate without a seed throws on an empty sequence, so an empty list must return here
        // first.
        if (possibleAllies.IsEmpty())
        {
            return false;
        }

        // Aggregate keeps the higher-scoring candidate of each pair, so the best one survives.
        // With lowestHealthFirst the score is missing health. Example: a king at 40% scores 0.6 ×
        // 1.5 = 0.9 and beats a plain unit at 20%, which scores 0.8.
        var (finalEntity, finalHealth) = possibleAllies.Select(targetEntity =>
            (targetEntity, targetEntity.GetComponent<Health>())).
            Aggregate((a, b) =>
            {
                float healthA = a.Item2.GetPercentage();
                float healthB = b.Item2.GetPercentage();

                if (lowestHealthFirst)
                {
                    healthA = 1 - healthA;
                    healthB = 1 - healthB;
                }

                if (prioritizeHeroes)
                {
                    if (a.targetEntity.IsOfTag("king"))
                    {
                        healthA *= 1.5f;
                    }
                    else if (a.targetEntity.IsOfTag("pet"))
                    {
                        healthA *= .5f;
                    }

                    if (b.targetEntity.IsOfTag("king"))
                    {
                        healthB *= 1.5f;
                    }
                    else if (b.targetEntity.IsOfTag("pet"))
                    {
                        healthB *= .5f;
                    }
                }

                // The >= test lets ties favor the earlier candidate.
                if (healthA >= healthB)
                {
                    return a;
                }

                return b;
            });

        // Weights only scale missing health, so a full-health winner means no candidate is hurt.
        // Nothing is cast then unless targetFullHealth is set.
        if (!targetFullHealth && lowestHealthFirst && finalHealth.GetPercentage() >= 1)
        {
            return false;
        }

        foreach (EffectBase effect in effects)
        {
            effect.LoadAttributes(attributeController);
            effect.Activate(finalEntity, entityController, entityController.gameObject);
        }

        if (castAnim)
        {
            graphicsContainer.LookAt(finalEntity.transform);
            graphicsContainer.AttackAnimation();
        }
        return true;
    }
}
