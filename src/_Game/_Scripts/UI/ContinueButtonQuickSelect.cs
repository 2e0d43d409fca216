/*
 * While enabled, pressing the shop R2 action clears the current input state and selects this
 * object, unless the audio menu is open.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class ContinueButtonQuickSelect : MonoBehaviour
{
    private void OnEnable()
    {
        InputManager.PlayerControls.ShopActions.R2.performed += Action;
    }

    private void OnDisable()
    {
        InputManager.PlayerControls.ShopActions.R2.performed -= Action;
    }

    private void Action(InputAction.CallbackContext callbackContext)
    {
        if (AudioMenuOpener.IsOpen)
        { return; }
        InputManager.RemoveCurrentState();
        InputManager.SelectObject(gameObject);
    }
}
