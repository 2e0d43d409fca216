/*
 * Pointer state for a shop hero slot. Its cursor shows select, an optional sell and tooltip
 * entries, and Action opens ShopHeroOptionsInputState on top, handing over the same cursor. An
 * empty slot gets no options and ignores all input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class ShopHeroInputState : PointerStateBase
{
    ShopHero shopHero;

    public ShopHeroInputState(GameObject gameObject) : base(gameObject)
    {
        shopHero = gameObject.GetComponent<ShopHero>();
        // Places the cursor a quarter unit below the hero.
        Offset = new Vector3(0, -0.25f);
    }

    public override void Enter()
    {
        // Rebuilt on every Enter, so a change in canAutoSell or in the hero data shows up the next
        // time the slot is selected.
        CursorOptions = new List<(Sprite, string)>();
        if (shopHero.HeroDataL != null)
        {
            CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Action), "InputSelect"));

            if (shopHero.canAutoSell)
                CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Sell), "InputSell"));

            CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift"));
        }

        base.Enter();
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        if (shopHero.HeroDataL == null)
            return;

        if (inputAction == InputManager.PlayerControls.ShopActions.Action)
        {
            InputManager.AddState(new ShopHeroOptionsInputState(GameObject) { FatherState = this, Cursor = Cursor });
            return;
        }

        if (shopHero.canAutoSell)
            if (inputAction == InputManager.PlayerControls.ShopActions.Sell)
            {
                if (ShopSellPoint.Instance.DirectSellHero(shopHero))
                    Cursor.Reset();
                return;
            }

        base.ReceiveInput(inputAction);
    }
}
