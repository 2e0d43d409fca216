/*
 * Swap mode for a picked hero. Enter shows hotkey badges on registered objects that accept the
 * hero, picks the hero, turns off its UI navigation and swaps the cursor's options for Cancel,
 * Sell and Select spot. Exit reverses each step: hides the badges, unpicks, puts the navigation
 * back one frame later and restores the previous options. Directional input moves the hero onto
 * the party hero whose Index matches the direction.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class PartyHeroSwapInputState : InputStateBase
{
    public CursorController Cursor;
    PartyHero partyHero;
    Navigation navigationOriginal;
    /// <summary>
    /// Receives the cursor's own earlier list, which Exit hands back to SetUp.
    /// </summary>
    List<(Sprite, string)> optionsOriginal = new List<(Sprite, string)>();
    public PartyHeroSwapInputState(GameObject gameObject) : base(gameObject)
    {
        partyHero = gameObject.GetComponent<PartyHero>();
    }

    public override void Enter()
    {
        HotkeyManager.ShowHotkeyObjects(GameObject);
        partyHero.FullPick();
		navigationOriginal = partyHero.Selectable.navigation;
		partyHero.Selectable.navigation = new() { mode = Navigation.Mode.None };
        // Without a cursor the options stay as they are; Exit skips restoring them too.
        if (!Cursor) return;
        optionsOriginal = Cursor.CurrentOptions;
        List<(Sprite, string)> list = new()
        {
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Cancel), "InputCancel"),
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Sell), "InputSell"),
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Directional), "InputSelectSpot")
        };
        // Index 1 is Sell, leaving Cancel and Select spot.
        if (!partyHero.canAutoSell) list.RemoveAt(1);
        Cursor.SetUp(list);
    }
    public override void Exit()
    {
        HotkeyManager.HideHotkeyObjects();
        partyHero.Unpick();
        // Navigation comes back one frame after Exit instead of immediately.
        partyHero.StartCoroutine(WickedExtensions.Wait1Frame(() => { partyHero.Selectable.navigation = navigationOriginal; }, 1));
        if (!Cursor) return;
        Cursor.SetUp(optionsOriginal);
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        if (inputAction == InputManager.PlayerControls.ShopActions.Cancel)
        {
            // No return here, but Cancel matches none of the later checks.
            InputManager.RemoveState(this);
        }
        if (partyHero.canAutoSell && inputAction == InputManager.PlayerControls.ShopActions.Sell)
        {
            ShopSellPoint.Instance.SellHero(partyHero);
            partyHero.Unpick();
            // Removing the state runs Exit, which also calls Unpick and restores the cursor
            // options before Reset clears them.
            InputManager.RemoveState(this);
            Cursor.Reset();
        } else
        if (inputAction == InputManager.PlayerControls.ShopActions.Directional)
        {
            Vector2 readDirectional = inputAction.ReadValue<Vector2>();
            List<PartyHero> heroes = HotkeyManager.GetHotkeysOfType<PartyHero>();
            // x is tested first: right gives 3, left 1, up 0, down 2, none -1; a diagonal (0.7,
            // 0.7) gives 3.
            int indexOffset = readDirectional.x > 0 ? 3 : (readDirectional.x < 0 ? 1 : (readDirectional.y > 0 ? 0 : (readDirectional.y < 0 ? 2 : -1)));
            // Candidates are the PartyHero components on objects registered with HotkeyManager.
            PartyHero selectedHero = heroes.Where(x => x.Index == indexOffset).FirstOrDefault();
            // With no hero at that index, or only this one, swap mode continues.
            if (!selectedHero || selectedHero == partyHero) return;
            selectedHero.FilterDragInteraction(GameObject, false);
            InputManager.RemoveState(this);
            Cursor.Reset();
        }
    }
}
