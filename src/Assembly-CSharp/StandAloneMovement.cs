/*
 * Chases the closest unit that a radius search returns. It steers by turning toward the target and
 * then driving along its own facing. The target is re-picked every 0.2 seconds rather than every
 * frame. Movement goes through the inherited movementController.
 */
using UnityEngine;
using Utility;

public class StandAloneMovement : MovementOperator
{
    [SerializeField] private float searchRadius = 30f;
    [SerializeField] private float stopRadius   = 1f;
    private                  EntityController entity;
    private                  EntityController target;
    private                  GraphicsContainer graphicsContainer;
    private                  Transform         myTransform;
    private                  float             refreshTimer;

    protected override void Awake()
    {
        // The base Awake runs first so that the inherited movement state is set before this class
        // adds its own references.
        base.Awake();

        entity            = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        myTransform       = entity.transform;
    }

    void Update()
    {
        // refreshTimer starts at 0, so the first Update searches at once; later searches happen at
        // most every 0.2 seconds.
        if (refreshTimer < Time.time)
        {
            refreshTimer = Time.time + 0.2f;

            // The search is given this entity's team. The result goes straight into target and may
            // be null.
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

    /// <summary>
    /// The unit rotates toward the target first, then moves along myTransform.right, so its path
    /// follows its facing. It stops once it is closer than stopRadius; the distance is taken in 2D
    /// and ignores z.
    /// </summary>
    private void MoveCaller(Transform target)
    {
        movementController.Rotate(myTransform.position.DirectionTo(target.position));

        if (Vector2.Distance(target.position, myTransform.position) < stopRadius)
        {
            movementController.Move(Vector2.zero);
        }
        else
        {
            movementController.Move(myTransform.right);
        }

        // A missing GraphicsContainer only skips the facing update.
        graphicsContainer?.LookAt(target);
    }
}
