/*
 * Walks its unit toward the nearest other unit carrying a buff with the id "Lover". Update re-runs
 * FindPair every 0.2 seconds and steers toward the cached target on every frame in between. Each
 * frame it rotates toward the target and moves along its own right axis until it is within 0.1
 * units. With no target within searchRadius, it stops by issuing a zero move.
 */
using System.Linq;
using UnityEngine;

public class LoverSeekerMovement : MovementOperator
{
    [SerializeField] private float searchRadius = 30f;
    private EntityController entity;
    private float stopRadius = 0.1f;
    private GraphicsContainer graphicsContainer;
    private Transform myTransform;
    private float refreshTimer;
    private EntityController target;

    protected override void Awake()
    {
        base.Awake();
        entity = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        myTransform = entity.transform;
    }

    private void Update()
    {
        if (refreshTimer < Time.time)
        {
            refreshTimer = Time.time + 0.2f;
            FindPair();
        }

        if (target)
            MoveCaller(target.transform);
        else
            movementController.Move(Vector2.zero, 0);
    }

    private void MoveCaller(Transform target)
    {
        movementController.Rotate(myTransform.position.DirectionTo(target.position));
        if (Vector2.Distance(target.position, myTransform.position) < stopRadius)
            movementController.Move(Vector2.zero, 0);
        else
            movementController.Move(myTransform.right, 0);

        // Also turns the graphics to face the target.
        graphicsContainer?.LookAt(target);
    }

    private void FindPair()
    {
        if (!TargetSelectionHelper.GetAllUnitsInRadius(myTransform.position, searchRadius, out var unitsInRadius))
        {
            target = null;
            return;
        }

        var entityBuff = unitsInRadius
            .Where(x => x != entity)
            .Select(x => x.GetComponent<BuffController>())
            .Where(x => x != null)
            .Where(x => x.TryGetBuff("Lover", out var result))
            .OrderBy(x => Vector2.Distance(myTransform.position, x.transform.position))
            .FirstOrDefault();
        target = entityBuff?.GetComponent<EntityController>();
    }
}
