/*
 * Handles a shop token while it is simply selected. Action pushes a TokenOptionInputState on top
 * that shares this cursor and points back through FatherState. R1 sends the token to an active
 * shopkeeper, and any other action falls through to the base pointer handling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class TokenInputState : PointerStateBase
{
    public TokenInputState(GameObject gameObject) : base(gameObject)
    {
    }

    public override void Enter()
    {
        CursorOptions = new List<(Sprite, string)>
        {
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Action), "InputSelect"),            
        };

        // The R1 hint uses the same shopkeeper check as ReceiveInput, so it appears only when R1
        // can act.
        if (ShopkeeperController.Instance && ShopkeeperController.Instance.isActiveAndEnabled)
        {
            CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.R1), "InputShopkeeper"));
        }
        CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift"));

        base.Enter();
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        if (inputAction == InputManager.PlayerControls.ShopActions.Action)
        {
            InputManager.AddState(new TokenOptionInputState(GameObject) { Cursor = Cursor, FatherState = this });
        }
        else if(inputAction == InputManager.PlayerControls.ShopActions.R1 && ShopkeeperController.Instance && ShopkeeperController.Instance.isActiveAndEnabled)
        {
            if (ShopkeeperController.Instance.SendObjectToShopkeeper(GameObject))
            {
                // After a successful send, the state chain is removed and the panel's topmost
                // token is selected one frame later rather than at once.
                RemoveRecursive();
                ShopTokenPanel.Instance.StartCoroutine(WickedExtensions.Wait1Frame(() =>
                {
                    InputManager.SelectObject(ShopTokenPanel.Instance.GetTopMost());
                }, 1));
            }
        }
        else
            base.ReceiveInput(inputAction);
    }

    
}
