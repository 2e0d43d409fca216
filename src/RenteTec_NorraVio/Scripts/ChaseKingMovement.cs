/*
 * Moves the entity toward the king found through KingController.Instance. Each frame it rotates
 * toward the king and moves along its right axis until it is within stopRadius, and the graphics
 * turn toward the king. While there is no king, it stands still and searches again every frame.
 */
using Data;
using UnityEngine;
using Utility;
using Random = UnityEngine.Random;

public class ChaseKingMovement : MonoBehaviour
{
    [SerializeField] private float stopRadius = 1f;
    
    private EntityController entity;
    private GraphicsContainer graphicsContainer;
    private MovementController movementController;
    private Transform myTransform;
    private EntityController target;

    private void Awake()
    {
        movementController = gameObject.GetComponentPlugged<MovementController>();
        entity = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();

        // Cached so that MoveCaller reads position and facing from the entity's transform.
        myTransform = entity.transform;
    }

    private void Start()
    {
        FindKing();
    }

    private void Update()
    {
        // Unity's null check also treats a destroyed king as missing.
        if (!target)
        {
            movementController.Move(Vector2.zero, 0f);
            FindKing();
            return;
        }

        MoveCaller(target.transform);
    }

    private void FindKing()
    {
        var king = KingController.Instance;
        if(king)
            target = king.GetComponent<EntityController>();
    }

    private void MoveCaller(Transform target)
    {
        movementController.Rotate(myTransform.position.DirectionTo(target.position));
        if (Vector2.Distance(target.position, myTransform.position) < stopRadius)
        {
            movementController.Move(Vector2.zero, 0);
        }
        else
        {
            // Moves along the local right axis, which Rotate has just pointed at the target.
            movementController.Move(myTransform.right, 0);
        }
        
        graphicsContainer.LookAt(target, 0.2f);
    }
}
