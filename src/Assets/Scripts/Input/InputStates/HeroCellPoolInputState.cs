/*
 * Pointer state for hero pool cells that lists Select and Shift as cursor options before the base
 * Enter runs.
 */
using UnityEngine;

public class HeroCellPoolInputState : PointerStateBase
{
    public HeroCellPoolInputState(GameObject gameObject) : base(gameObject) { }

    public override void Enter()
    {
        CursorOptions = new()
        {
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Action), "InputSelect"),
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift")
        };
        base.Enter();
    }
}
