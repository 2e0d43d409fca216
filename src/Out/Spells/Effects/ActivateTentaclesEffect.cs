/*
 * Triggers tentacle attacks on a target. It uses the single assigned TentacleSmack if one is set;
 * otherwise it uses every skill of this object's team within radius 99 whose tags include
 * Tentacle. It takes no stats, so LoadAttributes does nothing.
 */
using System.Linq;
using UnityEngine;
/// <summary>
/// activates the assigned tentacle, or all the tentacles of the team in the level
/// </summary>
public class ActivateTentaclesEffect : EffectBase
{
    [SerializeField] private TentacleSmack tentacleOnlyOne;    
    EntityController entityController;
    private void Awake()
    {
        // Supplies the team used for the skill search.
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) { return; }
        if (tentacleOnlyOne)
        {
            tentacleOnlyOne.Activate(target);
        }
        else if (TargetSelectionHelper.GetAllSkillsInRadius(transform.position, 99, out var allSkills, entityController.Team))
        {
            var skills = allSkills.Where(a => a.Tags.Contains("Tentacle"));
            foreach (var skill in skills)
            {
                // Each tagged skill is expected to carry a TentacleSmack component.
                skill.GetComponent<TentacleSmack>().Activate(target);
            }
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        return;
    }
}
