/*
 * Movement operator that walks its entity toward TauntPosition. On Awake it calls
 * SetOperators(false) on the MovementController and registers itself. Each frame it turns toward
 * the point and moves forward until within 0.1 units. On destroy it stops and calls
 * SetOperators(true). SirenTauntBuff sets the point and destroys this object to end the taunt.
 */
using UnityEngine;
using Utility;

public class SirenTauntMovement : MovementOperator {

    EntityController entity;
    Transform myTransform;

    GraphicsContainer graphicsContainer;
    public Vector2 TauntPosition { get; set; } = Vector2.zero;

    float stopRadius = .1f;


    protected override void Awake() {

        movementController = gameObject.GetComponentPlugged<MovementController>();
        movementController.SetOperators(false);
        movementController.RegisterOperator(this);

        entity = gameObject.GetComponentPlugged<EntityController>();
        myTransform = entity.transform;

        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        movementController.Move(Vector2.zero);
        movementController.SetOperators(true);
    }


    void Update()
    {
        MoveCaller(TauntPosition);
    }

    void MoveCaller(Vector2 targetPos)
    {
        


        movementController.Rotate(myTransform.position.DirectionTo(targetPos));

        // Within 0.1 units it stands still. Otherwise it moves along its facing, which Rotate has
        // just turned toward the point.
        if (Vector2.Distance(targetPos, myTransform.position) < stopRadius) movementController.Move( Vector2.zero);
        else
            movementController.Move(myTransform.right);
        
       
        
        graphicsContainer?.LookAt(targetPos);

        
    }

    
}
