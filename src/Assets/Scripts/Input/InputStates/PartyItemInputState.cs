/*
 * State for an item slot belonging to a party hero. An empty slot lists only Cancel, and only when
 * the owning hero has data; a filled one adds select, send to bag, sell, a decoration option while
 * the tree is active and enabled, and shift. Cancel selects the owning hero and leaves; Action
 * pushes an options state whose FatherState is this one, so removing it recursively removes this
 * too. Sell, Bag and R1 clear the cursor when they succeed and a cursor exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class PartyItemInputState : PointerStateBase
{
    PartyItem partyItem;
    PartyHero partyHero;
    public PartyItemInputState(GameObject gameObject) : base(gameObject)
    {
        partyItem = gameObject.GetComponent<PartyItem>();
        // The owning hero is read once, when the state is built.
        partyHero = partyItem.heroController;
    }

    public override void Enter()
    {
        CursorOptions = partyItem.ItemDataL == null ? new() : new()
        {
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Action), "InputSelect"),
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Bag), "InputSendBag"),
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Sell), "InputSell"),
        };
        if (partyItem.ItemDataL && partyItem.ItemDataL.IsDecoration && xmasTreeController.Instance && xmasTreeController.Instance.isActiveAndEnabled) CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.R1), "InputXmas"));
        if(partyHero?.HeroDataL != null)CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Cancel), "InputCancel"));
        if(partyItem.ItemDataL != null)CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift"));
        base.Enter();
    }

    public override void Exit()
    {
        base.Exit();
        if (partyHero)
        {
            partyHero.heroItems.Fader(false);
        }
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        // Cancel is handled only with an owning hero; otherwise it reaches the empty-slot check.
        if (inputAction == InputManager.PlayerControls.ShopActions.Cancel && partyHero)
        {
            EventSystem.current.SetSelectedGameObject(partyHero.gameObject);
            InputManager.RemoveState(this);
            return;
        }else
        if (partyItem.ItemDataL == null) return;
        if (inputAction == InputManager.PlayerControls.ShopActions.Action)
        {
            InputManager.AddState(new PartyItemOptionsInputState(GameObject) { Cursor = Cursor, FatherState = this });
            return;
        }else
        if (inputAction == InputManager.PlayerControls.ShopActions.Sell)
        {
            // The cursor is cleared only if the sale succeeds and a cursor exists.
            if(ShopSellPoint.Instance.SellItem(partyItem) && Cursor)
                Cursor.Reset();
        } else
        if (inputAction == InputManager.PlayerControls.ShopActions.Bag)
        {
            if(ShopBag.Instance.ReceivePartyItem(GameObject) && Cursor)
                Cursor.Reset();
        } else
        if (inputAction == InputManager.PlayerControls.ShopActions.R1)
        {
            // Rechecks the same condition as Enter, since the tree may have been disabled since
            // then.
            if (partyItem.ItemDataL && partyItem.ItemDataL.IsDecoration && xmasTreeController.Instance && xmasTreeController.Instance.isActiveAndEnabled)
            {
                if (xmasTreeController.Instance.FilterInteraction(this.GameObject))
                    Cursor.Reset();
            }
        }
        else
            base.ReceiveInput(inputAction);
    }
}
