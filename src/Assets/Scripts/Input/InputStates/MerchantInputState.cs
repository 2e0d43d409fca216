/*
 * Controller state for the merchant, with the same options and flow as the cooker state: Bag hands
 * the first shop token panel entry to the merchant and plays the locked sound on refusal.
 * Directional presses switch shopkeeper once readyFlag, cleared in Enter, has been set by the
 * coroutine started on the merchant. Until then, and for any other action, input goes to the base.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class MerchantInputState : PointerStateBase
{
    MerchantController merchantController;
    bool readyFlag;
    public MerchantInputState(GameObject gameObject) : base(gameObject)
    {
        merchantController = gameObject.GetComponent<MerchantController>();
        Offset = new Vector3(0, 0);
    }

    public override void Enter()
    {
        CursorOptions = new List<(Sprite, string)>()
        {
			(InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Bag), "InputShopkeeperToken"),
			(InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Directional), "InputShopkeeperSwap"),
			(InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift"),
		};
        readyFlag = false;
        // Started on the merchant because the state is not a MonoBehaviour.
        merchantController.StartCoroutine(WickedExtensions.WaitXSeconds(() => { readyFlag = true; }, 0.025f));
        base.Enter();
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        if (inputAction == InputManager.PlayerControls.ShopActions.Bag)
        {
            if (!merchantController.ReceiveShopObject(ShopTokenPanel.Instance.GetFirstDisplay()))
                AudioMenuOpener.Play(Data.SoundType.Locked);
        }else
        if (readyFlag && inputAction == InputManager.PlayerControls.ShopActions.Directional)
        {
            Vector2 readDirectional = inputAction.ReadValue<Vector2>();
            if (readDirectional.x == 0) return;
            // Only the frame the direction is pressed counts, so holding it does not keep
            // switching.
            if (!inputAction.WasPressedThisFrame()) return;
            InputManager.RemoveState(this);
            if (readDirectional.x > 0)
                ShopkeeperController.Instance.Next();
            else
                ShopkeeperController.Instance.Previous();
        }
        else
            base.ReceiveInput(inputAction);
    }
}
