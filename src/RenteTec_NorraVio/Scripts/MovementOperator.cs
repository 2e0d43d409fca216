/*
 * Base for components that register with the sibling MovementController in Awake when autoRegister
 * is on, and unregister in OnDestroy. Subclasses that override either method need to call the base
 * version to keep this.
 */
using UnityEngine;
using UnityEngine.Serialization;

public abstract class MovementOperator : MonoBehaviour
{
    [SerializeField] private bool autoRegister = true;
    
    protected MovementController movementController;

    protected virtual void Awake()
    {
        movementController = gameObject.GetComponentPlugged<MovementController>();
        if(autoRegister && movementController)
            movementController.RegisterOperator(this);
    }

    protected virtual void OnDestroy()
    {
        if(movementController)
            movementController.RemoveOperator(this);
    }
}
