/*
 * Handles controller input while a party item is picked up and its action menu is open. Enter
 * shows the hotkey objects, marks the item as picked, turns off the item's UI navigation and
 * replaces the cursor options, saving the old ones first. Exit undoes each of these steps.
 * ReceiveInput routes cancel, sell, bag, smith, decoration and hero-targeting actions, and a
 * successful route usually pops this state with InputManager.RemoveState. When the chosen hero has
 * no free item cell, a swap state is pushed on top instead, with this state as its FatherState.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

// Options (CANCELAR , VENDER)
public class PartyItemOptionsInputState : InputStateBase
{
    /// <summary>
    /// Assigned by whoever creates this state. When it is null, every option change and cursor
    /// reset is skipped, but the rest of each branch still runs.
    /// </summary>
    public CursorController Cursor;
    PartyItem partyItem;

    /// <summary>
    /// Navigation and cursor options are saved in Enter and put back in Exit.
    /// </summary>
    Navigation navigationOriginal;
    List<(Sprite, string)> optionsOriginal = new List<(Sprite, string)>();

    public PartyItemOptionsInputState(GameObject gameObject) : base(gameObject) =>
        partyItem = gameObject.GetComponent<PartyItem>();

    public override void Enter()
    {
        HotkeyManager.ShowHotkeyObjects(GameObject);
        partyItem.FullPick();

        // Guardar navegacion del botón y quitarla
        navigationOriginal = partyItem.Selectable.navigation;
        // Mode None keeps directional input from moving the UI selection off this item, because in
        // this menu directions pick a hero instead.
        partyItem.Selectable.navigation = new Navigation { mode = Navigation.Mode.None };

        // Cambiar opciones del cursor
        if (Cursor)
        {
            // Guardar opciones de el cursor
            optionsOriginal = Cursor.CurrentOptions;

            // Opciones
            var cursorOptions = new List<(Sprite, string)>()
            {
                { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Cancel), "InputCancel") },
                { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Directional), "InputSelectItemAnotherHero") },
                { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Bag), "InputSendBag") }
            };

            // The smith option is listed only for a basic item below max level while a smith is
            // active. The R1 branch in ReceiveInput checks IsBasic and the smith, but not the
            // level.
            if (partyItem.ItemDataL != null && partyItem.ItemDataL.IsBasic && partyItem.ItemDataL.IsMaxLevel() == false && SmithController.Instance && SmithController.Instance.isActiveAndEnabled)
                cursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.R1), "InputShopkeeper"));

            cursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Sell), "InputSell"));

            Cursor.SetUp(cursorOptions);
        }
    }

    public override void Exit()
    {
        HotkeyManager.HideHotkeyObjects();
        partyItem.Unpick();
        // Restoring is deferred one frame through a coroutine on the item, so navigation stays off
        // for the rest of the frame in which this state exits.
        partyItem.StartCoroutine(WickedExtensions.Wait1Frame(() =>
            partyItem.Selectable.navigation = navigationOriginal));

        // Recuperar opciones de el cursor
        if (Cursor)
            Cursor.SetUp(optionsOriginal);
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        if (inputAction == InputManager.PlayerControls.ShopActions.Cancel)
        {
            InputManager.RemoveState(this);
            return;
        }

        if (inputAction == InputManager.PlayerControls.ShopActions.Sell)
        {
            // A failed sale leaves the menu open. A successful one pops the state only when a
            // cursor is set.
            if (ShopSellPoint.Instance.SellItem(partyItem))
            {
                if (Cursor)
                {
                    InputManager.RemoveState(this);
                    Cursor.Reset();
                }
            }
            return;
        }

        if (inputAction == InputManager.PlayerControls.ShopActions.Bag)
        {
            if (ShopBag.Instance.ReceivePartyItem(GameObject))
            {
                if (Cursor)
                {
                    InputManager.RemoveState(this);
                    Cursor.Reset();
                    return;
                }
            }
            return;
        }

        if (inputAction == InputManager.PlayerControls.ShopActions.Directional)
        {
            // Identificar que flecha digitaron
            var axis = inputAction.ReadValue<Vector2>();
            // Horizontal wins over vertical: right gives 3, left 1, up 0, down 2, and no input
            // gives -1. For example, (0.7, 0.7) gives 3, and -1 matches no hero, so
            // SendToSelectedHero returns without doing anything.
            int index = axis.x > 0 ? 3 : axis.x < 0 ? 1 : axis.y > 0 ? 0 : axis.y < 0 ? 2 : -1;

            var allHeroes = HotkeyManager.GetHotkeysOfType<PartyHero>();
            var selected = allHeroes.Where(x => x.Index == index).FirstOrDefault();

            SendToSelectedHero(selected);
            return;
        }

        // R1 goes to the smith for basic items. Items that are not basic fall through to the
        // decoration branch below.
        if (inputAction == InputManager.PlayerControls.ShopActions.R1 && partyItem.ItemDataL.IsBasic)
        {
            if (SmithController.Instance && SmithController.Instance.isActiveAndEnabled && SmithController.Instance.ReceiveShopObject(GameObject))
            {
                if (Cursor)
                {
                    InputManager.RemoveState(this);
                    Cursor.Reset();
                }
            }
            return;
        }

        // Unlike the branches above, this one pops the state on success even when there is no
        // cursor.
        if (inputAction == InputManager.PlayerControls.ShopActions.R1 && partyItem.ItemDataL && partyItem.ItemDataL.IsDecoration && xmasTreeController.Instance && xmasTreeController.Instance.isActiveAndEnabled)
        {
            if (xmasTreeController.Instance.FilterInteraction(GameObject))
            {
                InputManager.RemoveState(this);
                if (Cursor)
                {
                    Cursor.Reset();
                    return;
                }
            }
            return;
        }

        if (inputAction == InputManager.PlayerControls.ShopActions.L1)
        {
            var allHeroes = HotkeyManager.GetHotkeysOfType<PartyHero>();
            // L1 targets the hero with Index 4, which no arrow direction can produce.
            var selected = allHeroes.Where(x => x.Index == 4).FirstOrDefault();
            SendToSelectedHero(selected);
            return;
        }
    }



    /// <summary>
    /// Consumables, and any hero with an empty item cell, receive the item directly, after which
    /// the state is popped. Otherwise a swap state lets the player pick one of that hero's items,
    /// and this state stays underneath as its FatherState. A missing hero, or one without
    /// HeroDataL, is ignored.
    /// </summary>
    void SendToSelectedHero(PartyHero selected)
    {
        if (!selected || (selected.HeroDataL == null))
            return;

        if (partyItem.ItemDataL.IsConsumable || selected.heroItems.GetEmptyItemCell())
        {
            selected.FilterDragInteraction(partyItem.gameObject, false);

            InputManager.RemoveState(this);
            if (Cursor)
                Cursor.Reset();
        }
        else
            InputManager.AddState(new ShopItemSwapInputState(GameObject, selected) { FatherState = this });
    }
}
