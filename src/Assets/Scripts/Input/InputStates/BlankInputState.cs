/*
 * Pointer state that adds nothing to the base's Enter or input handling.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class BlankInputState : PointerStateBase
{
    public BlankInputState(GameObject gameObject) : base(gameObject)
    {
    }

    public override void Enter()
    {
        base.Enter();
    }
}
