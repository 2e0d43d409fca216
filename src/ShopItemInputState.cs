/*
 * Pointer state for an item on sale. When the slot holds an item, the cursor lists select, bag,
 * sell and tooltip, and Action opens ShopItemOptionsInputState with the same cursor. Sell and Bag
 * act at once without opening that menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class ShopItemInputState : PointerStateBase
{
    ShopItem shopItem;

    public ShopItemInputState(GameObject gameObject) : base(gameObject)
    {
        shopItem = gameObject.GetComponent<ShopItem>();
        // The cursor sits 0.65 units below the item, lower than the 0.25 used for heroes.
        Offset = new Vector3(0, -0.65f);
    }

    public override void Enter()
    {
        CursorOptions = (shopItem.ItemDataL != null) ? new List<(Sprite, string)>()
        {
            { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Action), "InputSelect") },
            { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Bag), "InputBuyBag") },
            { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Sell), "InputSell") },
            { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift") }
        }
        : new List<(Sprite, string)>();

        base.Enter();
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        // An empty slot ignores every action, including Shift for the tooltip.
        if (shopItem.ItemDataL == null)
            return;

        if (inputAction == InputManager.PlayerControls.ShopActions.Action)
            InputManager.AddState(new ShopItemOptionsInputState(GameObject) { Cursor = Cursor, FatherState = this });
        else if (inputAction == InputManager.PlayerControls.ShopActions.Sell)
        {
            if (ShopSellPoint.Instance.DirectSellItem(shopItem))
                Cursor.Reset();
        }
        else if (inputAction == InputManager.PlayerControls.ShopActions.Bag)
        {

            // The shop item's own object goes to the bag. The cursor is reset only if the bag
            // accepts it.
            if (ShopBag.Instance.ReceivePartyItem(GameObject))
                Cursor.Reset();
        }
        else
            base.ReceiveInput(inputAction);
    }
}
