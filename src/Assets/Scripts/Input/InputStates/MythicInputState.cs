/*
 * Shrine state whose options depend on MythicData.CanSwap. When it is false, Bag offers the first
 * shop token panel entry to the shrine and plays the locked sound on refusal; when true, Action is
 * passed to the shrine as a click. Shift is always listed, and any input not handled here goes to
 * the base.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MythicInputState : PointerStateBase
{
    ShrineController shrineController;
    public MythicInputState(GameObject gameObject) : base(gameObject)
    {
        shrineController = gameObject.GetComponent<ShrineController>();
        Offset = new Vector3(0, 0);
    }

    public override void Enter()
    {
        // Options are chosen on Enter, while ReceiveInput reads CanSwap on each call.
        CursorOptions = !MythicData.CanSwap ? new() { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Bag), "InputShopkeeperToken") }
            : new() { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Action), "InputSelect") };
        CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift"));
        base.Enter();
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        if (!MythicData.CanSwap)
        {
            if (inputAction == InputManager.PlayerControls.ShopActions.Bag)
            {
                if (!shrineController.FilterDragInteraction(ShopTokenPanel.Instance.GetFirstDisplay()))
                    AudioMenuOpener.Play(Data.SoundType.Locked);
                // Return keeps Bag from also reaching the base.
                return;
            }
        }
        if (MythicData.CanSwap)
        {
            if (inputAction == InputManager.PlayerControls.ShopActions.Action)
            {
                shrineController.OnPointerClick();
                return;
            }
        }
        base.ReceiveInput(inputAction);
    }
}
