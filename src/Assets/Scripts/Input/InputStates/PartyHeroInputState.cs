/*
 * State for a party hero slot. With no hero data there are no options and all input is dropped.
 * Action on an unlocked hero pushes a swap state that shares this cursor; Bag shows the hero's
 * items, leaves this state and selects the first item a frame later; Sell is offered only when the
 * hero is unlocked and canAutoSell is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class PartyHeroInputState : PointerStateBase
{
    PartyHero partyHero;
    public PartyHeroInputState(GameObject gameObject) : base(gameObject)
    {
        partyHero = gameObject.GetComponent<PartyHero>();
    }

    public override void Enter()
    {
        CursorOptions = new();
        if (partyHero.HeroDataL != null)
        {
            // A locked hero lists no Select, and no Sell below.
            if (!partyHero.Locked) CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Action), "InputSelect"));
            CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Bag), "InputHeroBag"));
            if (!partyHero.Locked && partyHero.canAutoSell) CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Sell), "InputSell"));
            CursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift"));
        }
        base.Enter();
    }

    public override void Exit()
    {
        // Fader(true) from Bag is turned back off whenever the state exits.
        partyHero.heroItems.Fader(false);
        base.Exit();
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        if (partyHero.HeroDataL == null) return;
        if (!partyHero.Locked && inputAction == InputManager.PlayerControls.ShopActions.Action)
        {
            // This state stays underneath, and no FatherState is set, so the swap state's
            // RemoveRecursive stops at itself.
            InputManager.AddState(new PartyHeroSwapInputState(GameObject) { Cursor = Cursor });
            return;
        }
        if (inputAction == InputManager.PlayerControls.ShopActions.Bag)
        {
            partyHero.heroItems.Fader(true);
            InputManager.RemoveState(this);
            // The first item is selected one frame after the fade starts and the state is removed.
            partyHero.StartCoroutine(WickedExtensions.Wait1Frame(() => { EventSystem.current.SetSelectedGameObject(partyHero.heroItems.GetFirstItem().gameObject); }, 1));
            return;
        }
        if (!partyHero.Locked && partyHero.canAutoSell && inputAction == InputManager.PlayerControls.ShopActions.Sell)
        {
            ShopSellPoint.Instance.SellHero(partyHero);
            // After the sale the cursor's entries are cleared while this state stays.
            Cursor.Reset();
            return;
        }
        base.ReceiveInput(inputAction);
    }
}
