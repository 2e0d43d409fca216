/*
 * Moves an entity straight toward the closest unit that a radius search finds. Unlike the rotating
 * chaser, it moves along the direction to the target without turning first. It re-picks the target
 * every 0.2 seconds and stops within stopRadius.
 */
using UnityEngine;
using Utility;

public class StraightTargetMovement : MonoBehaviour
{
    [SerializeField] private float searchRadius = 30f;
    [SerializeField] private float stopRadius   = 1f;
    private                  EntityController entity;
    private                  GraphicsContainer graphicsContainer;
    private                  MovementController movementController;
    private                  Transform         myTransform;
    private                  float             refreshTimer;
    private                  EntityController target;

    void Awake()
    {
        // All three components are fetched in Awake, so Update needs them all present.
        // graphicsContainer is the only one checked for null later.
        movementController = gameObject.GetComponentPlugged<MovementController>();
        entity            = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        myTransform       = entity.transform;
    }

    void Update()
    {
        // refreshTimer starts at 0, so the first frame searches at once; later searches happen at
        // most every 0.2 seconds.
        if (refreshTimer < Time.time)
        {
            refreshTimer = Time.time + 0.2f;

            // The search is given this entity's own team, and the result may be null.
            TargetSelectionHelper.GetClosestUnitInRadius(myTransform.position, searchRadius, out target, entity.Team);
        }

        if (target)
        {
            MoveCaller(target.transform);
        }
        else
        {
            movementController.Move(Vector2.zero);
        }
    }

    private void MoveCaller(Transform target)
    {
        // Distance is measured in 2D. Closer than stopRadius (default 1) means zero movement;
        // otherwise the move input is the direction to the target.
        if (Vector2.Distance(target.position, myTransform.position) < stopRadius)
        {
            movementController.Move(Vector2.zero);
        }
        else
        {
            movementController.Move(myTransform.position.DirectionTo(target.position));
        }

        graphicsContainer?.LookAt(target);
    }
}
