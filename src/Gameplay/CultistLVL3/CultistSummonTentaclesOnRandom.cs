/*
 * A skill that spreads a fixed number of tentacles over random units within radius 30. TrySkill
 * first gives one tentacle to each of up to `targets` distinct units, then hands the remainder to
 * random chosen units one at a time. SummonTentacles then rings each unit with its share. Each
 * tentacle joins this entity's team, gets a cooldownReseter child, receives this entity's
 * attributes and is told to smack its unit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Utility;

public class CultistSummonTentaclesOnRandom : BaseSkill
{
    [SerializeField]
    private EntityController tentacleRef;
    [SerializeField]
    private int targets = 3;
    [SerializeField]
    private GameObject cooldownReseter;

    private EntityController entity;
    private AttributeController attributeController;

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;
        // With no units found the skill fails and reports a cooldown of 0.
        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, 30, out List<EntityController> targetList, entity.Team))
            return false;

        var tentaclesTargets = new List<(EntityController, int)>();

        while (!targetList.IsEmpty() && tentaclesTargets.Count < targets)
        {
            var tentaclesTarget = targetList.Random();
            tentaclesTargets.Add((tentaclesTarget, 1));
            targetList.Remove(tentaclesTarget);
        }

        // Example: targets 3 with two units gives (A,1),(B,1), which sums to 2, so one random
        // entry becomes 2. Tuples are values, so the entry is removed, incremented and added back
        // rather than edited in place.
        while (tentaclesTargets.Sum(x => x.Item2) < targets)
        {
            var target = tentaclesTargets.Random();
            tentaclesTargets.Remove(target);
            target.Item2 += 1;
            tentaclesTargets.Add(target);
        }

        foreach (var item in tentaclesTargets)
        {
            SummonTentacles(item.Item1, item.Item2);
        }

        return true;
    }

    private void SummonTentacles(EntityController target, int tentacleCount)
    {
        // Tentacles are spaced evenly around the unit. With 3 tentacles the step is 120°, and the
        // first direction is up rotated by a random fraction of that step.
        var angle = 360f / tentacleCount;
        var rot = Quaternion.AngleAxis(angle, Vector3.forward);
        Vector3 targetPosition = target.transform.position;
        Vector3 dir = Quaternion.AngleAxis(angle * Random.value, Vector3.forward) * Vector3.up;

        for (int i = 0; i < tentacleCount; i++)
        {
            Ray2D ray = new Ray2D(targetPosition, dir);
            // Each tentacle stands 1.5 units from the unit along its direction, clamped to the
            // screen.
            var hitPos = CombatSpawner.Instance.ClampToScreen(ray.GetPoint(1.5f));

            // The direction turns one step after each tentacle, so the next one is placed at the
            // next angle.
            dir = rot * dir;

            var newTentacle = Instantiate(tentacleRef, hitPos, Quaternion.identity, null);
            newTentacle.LinkTeam(entity);

            // The reseter is created as a child of the tentacle, so it is destroyed along with it.
            Instantiate(cooldownReseter, newTentacle.transform).SetActive(true);

            var attributes = newTentacle.GetComponent<AttributeController>();
            if(attributes)
                attributes.AddFullAttributes(attributeController);

            newTentacle.gameObject.SetActive(true);
            var script = newTentacle.GetComponent<TentacleSmack>();
            if (script)
                script.Activate(target);
        }
    }
}
