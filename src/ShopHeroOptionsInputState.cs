/*
 * Option menu for a selected shop hero. Enter shows the hotkeys, picks the hero, turns off its
 * navigation and swaps the cursor options, and Exit restores each of these. Cancel, a direct sale
 * and an arrow pointing at a party hero slot are the ways out. Unlike the item menus, these
 * branches do not return, so each action is also compared against every later branch.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

// Options (CANCELAR, VENDER)
public class ShopHeroOptionsInputState : InputStateBase
{
    public CursorController Cursor;
    ShopHero shopHero;

    Navigation navigationOriginal;
    List<(Sprite, string)> optionsOriginal = new List<(Sprite, string)>();

    public ShopHeroOptionsInputState(GameObject gameObject) : base(gameObject) =>
        shopHero = gameObject.GetComponent<ShopHero>();

    public override void Enter()
    {
        HotkeyManager.ShowHotkeyObjects(GameObject);
        shopHero.FullPick();

        // Guardar navegacion del botón y quitarla
        navigationOriginal = shopHero.Selectable.navigation;
        // Mode None stops arrows from moving the UI selection, since here they choose a party
        // slot.
        shopHero.Selectable.navigation = new Navigation { mode = Navigation.Mode.None };

        // Cambiar opciones del cursor
        if (Cursor)
        {
            optionsOriginal = Cursor.CurrentOptions;

            // Opciones
            var cursorOptions = new List<(Sprite, string)>()
            {
                { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Cancel), "InputCancel") }
            };

            // Sell is listed only when the hero can be auto-sold, matching the check in
            // ReceiveInput.
            if (shopHero.canAutoSell)
                cursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Sell), "InputSell"));

            cursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Directional), "InputSelectSpot"));

            Cursor.SetUp(cursorOptions);
        }
    }

    public override void Exit()
    {
        HotkeyManager.HideHotkeyObjects();
        shopHero.Unpick();
        // Deferred one frame, so navigation stays off for the rest of the exiting frame.
        shopHero.StartCoroutine(WickedExtensions.Wait1Frame(() =>
            shopHero.Selectable.navigation = navigationOriginal));

        // Recuperar opciones de el cursor
        if (Cursor)
            Cursor.SetUp(optionsOriginal);
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        // Cancel pops the state. The later checks test other actions, so Cancel does nothing more.
        if (inputAction == InputManager.PlayerControls.ShopActions.Cancel)
            InputManager.RemoveState(this);

        if (shopHero.canAutoSell)
            if (inputAction == InputManager.PlayerControls.ShopActions.Sell)
                if (ShopSellPoint.Instance.DirectSellHero(shopHero))
                {
                    InputManager.RemoveState(this);
                    if (Cursor)
                        Cursor.Reset();
                }

        if (inputAction == InputManager.PlayerControls.ShopActions.Directional)
        {
            // Identificar que flecha digitó
            var axis = inputAction.ReadValue<Vector2>();
            // Right gives 3, left 1, up 0, down 2, otherwise -1; for example, (-1, 0) gives 1. No
            // direction gives 4, and L1 is not handled here, so the hero at Index 4 cannot be
            // targeted from this menu.
            int index = axis.x > 0 ? 3 : axis.x < 0 ? 1 : axis.y > 0 ? 0 : axis.y < 0 ? 2 : -1;

            var allHeroes = HotkeyManager.GetHotkeysOfType<PartyHero>();
            var selected = allHeroes.Where(x => x.Index == index).FirstOrDefault();

            if (!selected)
                return;

            // The state closes and the cursor resets right after this call. Any result it may
            // return is not used.
            selected.FilterDragInteraction(shopHero.gameObject, false);

            InputManager.RemoveState(this);

            if (Cursor)
                Cursor.Reset();
        }
    }
}
