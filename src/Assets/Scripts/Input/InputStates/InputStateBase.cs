/*
 * Base for input states held by InputManager: each has a target GameObject, Enter and Exit hooks
 * and an input handler. FatherState links a state to the one that opened it, and RemoveRecursive
 * removes the state, then its father, up the chain until a state has no father.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public abstract class InputStateBase
{
    public GameObject GameObject;
    public InputStateBase FatherState;
    public bool IsStrongEnter;
    public abstract void Enter();
    public abstract void ReceiveInput(InputAction inputAction);

    public abstract void Exit();
    public InputStateBase(GameObject gameObject)
    {
        this.GameObject = gameObject;
    }

    public virtual void RemoveRecursive()
    {
        InputManager.RemoveState(this);
        if (FatherState != null)
            FatherState.RemoveRecursive();
    }
}
