/*
 * Drives controller input at the smith: Bag feeds the first token on the shop panel to the smith,
 * R1 forges or self-feeds, and a horizontal directional press moves to the next or previous
 * shopkeeper. The hint list depends on CanForge and CanSelfFeed, so it is rebuilt after each R1
 * action. Directional input is ignored until 0.025 seconds after Enter, so a directional press
 * arriving just as the state is entered is not acted on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class SmithInputState : PointerStateBase
{
    private SmithController smithController;
    /// <summary>
    /// False from Enter until the short delay elapses. It gates only the directional branch.
    /// </summary>
    private bool readyFlag;

    public SmithInputState(GameObject gameObject) : base(gameObject)
    {
        smithController = gameObject.GetComponent<SmithController>();
        Offset = new Vector3(0f, 0f);
    }

    public override void Enter()
    {
        CursorOptions = new List<(Sprite, string)>
        {
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Bag), "InputShopkeeperToken"),
        };

        // Forge takes precedence over self-feed, so at most one R1 hint is shown, matching the
        // branch order in ReceiveInput.
        if (smithController.CanForge)
        {
            CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.R1), "InputShopkeeperSmithForge"));
        }
        else if (smithController.CanSelfFeed)
        {
            CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.R1), "InputShopkeeperSmithAgain"));
        }

        CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Directional), "InputShopkeeperSwap"));
        CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift"));

        readyFlag = false;
        // The delay runs as a coroutine on the smith's object. If that object is deactivated
        // first, the coroutine stops and readyFlag stays false.
        smithController.StartCoroutine(WickedExtensions.WaitXSeconds(() => readyFlag = true, .025f));

        base.Enter();
    }

    public override void ReceiveInput(InputAction inputAction)
    {

        if (inputAction == InputManager.PlayerControls.ShopActions.Bag)
        {
            // A token the smith refuses only plays the fail sound; the state stays active.
            if (!smithController.ReceiveShopObject(ShopTokenPanel.Instance.GetFirstDisplay()))
                AudioMenuOpener.Play(Data.SoundType.Fail);
        }
        else if (readyFlag && inputAction == InputManager.PlayerControls.ShopActions.Directional)
        {
            Vector2 value = (inputAction.ReadValue<Vector2>());
            // Pure vertical input is ignored. WasPressedThisFrame lets only the first performed
            // event of a press act, so pushing the stick right and then further right swaps only
            // once.
            if(value.x == 0)
                return;
            if (!inputAction.WasPressedThisFrame())
                return;
            // This state leaves the stack before the shopkeeper changes.
            InputManager.RemoveState(this);
            if (value.x > 0)
                ShopkeeperController.Instance.Next();
            else
                ShopkeeperController.Instance.Previous();
        }
        else if (inputAction == InputManager.PlayerControls.ShopActions.R1 && smithController.CanForge)
        {
            // Forging may change CanForge or CanSelfFeed, so the hints are rebuilt right after.
            smithController.UpgradeItem();

            SmithCursorUpdate();
        }
        else if (inputAction == InputManager.PlayerControls.ShopActions.R1 && smithController.CanSelfFeed)
        {
            smithController.SelfFeed();

            SmithCursorUpdate();
        }
        else
            base.ReceiveInput(inputAction);
    }

    /// <summary>
    /// Builds the same list as Enter, but only hands it to the cursor when one is attached.
    /// </summary>
    public void SmithCursorUpdate()
    {
        CursorOptions = new List<(Sprite, string)>
        {
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Bag), "InputShopkeeperToken"),
        };

        if (smithController.CanForge)
        {
            CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.R1), "InputShopkeeperSmithForge"));
        }
        else if (smithController.CanSelfFeed)
        {
            CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.R1), "InputShopkeeperSmithAgain"));
        }

        CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Directional), "InputShopkeeperSwap"));
        CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift"));

        if (Cursor)
        {
            Cursor.SetUp(CursorOptions);
        }
    }
}
