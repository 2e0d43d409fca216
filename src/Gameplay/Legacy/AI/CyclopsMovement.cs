/*
 * Movement AI for a unit that fetches boulders and walks toward units. Every 0.2 s, Selection
 * picks the nearest "boulder"-tagged skill entity within searchRadius while boulderLoader is
 * empty. Otherwise it picks the closest unit within searchRadius found for this entity's team.
 * Each frame the unit turns toward its target and walks forward until it is within stopRadius, or
 * stands still when it has no target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility;

public class CyclopsMovement : MovementOperator
{
    [SerializeField]
    private CyclopsBoulderLoader boulderLoader;
    [SerializeField]
    private float searchRadius = 30;
    [SerializeField]
    private float stopRadius = 1;

    private EntityController entity;
    private EntityController target;
    private GraphicsContainer graphicsContainer;
    private Transform myTransform;
    private float refreshTimer;

    protected override void Awake()
    {
        base.Awake();

        entity = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        myTransform = entity.transform;
    }

    private void Update()
    {
        Selection();

        if (target)
        {
            MoveCaller(target.transform);
        }
        else
        {
            movementController.Move(Vector2.zero, 0);
        }
    }

    private void Selection() 
    {
        // Throttles target searches to one per 0.2 s. Between searches the previous target is
        // kept.
        if (refreshTimer >= Time.time)
            return;

        refreshTimer = Time.time + 0.2f;

        if (!boulderLoader.IsLoaded && TargetSelectionHelper.GetAllSkillsInRadius(myTransform.position, searchRadius, out List<EntityController> boulders))
        {
            // FirstOrDefault gives null when no boulder is tagged, and then the search falls
            // through to units.
            target = boulders.Where(x => x.IsOfTag("boulder")).OrderBy(x => Vector2.Distance(x.transform.position, transform.position)).FirstOrDefault();

            if (target)
                return;
        }

        // Overwrites target, possibly with nothing, when no boulder was chosen.
        TargetSelectionHelper.GetClosestUnitInRadius(myTransform.position, searchRadius, out target, entity.Team);
    }

    private void MoveCaller(Transform target)
    {
        movementController.Rotate(myTransform.position.DirectionTo(target.position));
        if (Vector2.Distance(target.position, myTransform.position) < stopRadius)
        {
            movementController.Move(Vector2.zero, 0f);
        }
        else
        {
            // Moves along the facing just set by Rotate, so the unit walks straight at the target.
            movementController.Move(myTransform.right, 0);
        }

        graphicsContainer?.LookAt(target);
    }
}
