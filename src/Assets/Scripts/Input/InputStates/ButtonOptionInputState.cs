/*
 * Turns horizontal directional input into button clicks: positive x clicks the right button and
 * negative x the left. Other actions and zero x are ignored, and nothing is passed to the base.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ButtonOptionInputState : PointerStateBase
{
    Button leftButton;
	Button rightButton;

    public ButtonOptionInputState(GameObject gameObject, Button leftButton, Button rightButton) : base(gameObject)
	{
		this.leftButton = leftButton;
		this.rightButton = rightButton;
	} 

    public override void ReceiveInput(InputAction inputAction)
    {
        if (inputAction != InputManager.PlayerControls.ShopActions.Directional) return;
        Vector2 readDirectional = inputAction.ReadValue<Vector2>();
        if (readDirectional.x == 0) return;
        if (readDirectional.x > 0) rightButton.onClick?.Invoke();
        else leftButton.onClick?.Invoke();
    }
}
