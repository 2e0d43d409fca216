/*
 * Option menu for an item being bought, opened from ShopItemInputState. Enter shows the hotkeys,
 * picks the item, turns off its navigation and replaces the cursor options after saving them. Exit
 * reverses all of it, restoring navigation a frame later. ReceiveInput handles cancel, bag, sale,
 * smith and hero targets. SendToSelectedHero either gives the item straight to a hero with a free
 * cell or pushes a swap state with this one as FatherState.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

// Options (CANCELAR , BOLSA , VENDER)
public class ShopItemOptionsInputState : InputStateBase
{
    public ShopItem ShopItem;
    public CursorController Cursor;

    Navigation navigationOriginal;
    List<(Sprite, string)> optionsOriginal = new List<(Sprite, string)>();

    public ShopItemOptionsInputState(GameObject gameObject) : base(gameObject) =>
        ShopItem = gameObject.GetComponent<ShopItem>();

    public override void Enter()
    {
        HotkeyManager.ShowHotkeyObjects(GameObject);
        ShopItem.FullPick();

        // Guardar navegacion del botón y quitarla
        navigationOriginal = ShopItem.Selectable.navigation;
        // Mode None keeps arrows from moving the selection, since in this menu they choose a hero.
        ShopItem.Selectable.navigation = new Navigation { mode = Navigation.Mode.None };

        // Cambiar opciones del cursor
        if (Cursor)
        {
            // Guardar opciones de el cursor
            optionsOriginal = Cursor.CurrentOptions;

            // Nuevas opciones
            var cursorOptions = new List<(Sprite, string)>()
            {
                { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Cancel), "InputCancel") },
                { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Bag), "InputBuyBag") },
                { (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Directional), "InputSelectSpot") },
            };

            // Smith option shown only for a basic item below max level while a smith is active.
            if (ShopItem.ItemDataL != null && ShopItem.ItemDataL.IsBasic && ShopItem.ItemDataL.IsMaxLevel() == false && SmithController.Instance && SmithController.Instance.isActiveAndEnabled)
                cursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.R1), "InputShopkeeper"));

            cursorOptions.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Sell), "InputSell"));

            Cursor.SetUp(cursorOptions);
        }
    }

    public override void Exit()
    {
        HotkeyManager.HideHotkeyObjects();
        ShopItem.Unpick();
        // Deferred one frame, so navigation stays off for the rest of the exiting frame.
        ShopItem.StartCoroutine(WickedExtensions.Wait1Frame(() =>
            ShopItem.Selectable.navigation = navigationOriginal));

        // Recuperar opciones de el cursor
        if (Cursor)
            Cursor.SetUp(optionsOriginal);
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        // El jugador cancela las opciones
        if (inputAction == InputManager.PlayerControls.ShopActions.Cancel)
        {
            InputManager.RemoveState(this);
            return;
        }

        if (inputAction == InputManager.PlayerControls.ShopActions.Bag)
        {
            // The bag's result is not checked here: the state closes and the cursor resets
            // whatever the bag returns.
            ShopBag.Instance.ReceivePartyItem(GameObject);
            InputManager.RemoveState(this);

            if (Cursor)
            {
                Cursor.Reset();
                return;
            }
            return;
        }

        // El jugador elige vender
        if (inputAction == InputManager.PlayerControls.ShopActions.Sell)
        {
            // On success the state is popped even without a cursor; a failed sale keeps the menu
            // open.
            if (ShopSellPoint.Instance.DirectSellItem(ShopItem))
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
        if (inputAction == InputManager.PlayerControls.ShopActions.R1 && ShopItem.ItemDataL.IsBasic)
        {
            // The state is popped only when the smith accepts the object and a cursor is set.
            if (SmithController.Instance && SmithController.Instance.isActiveAndEnabled && SmithController.Instance.ReceiveShopObject(GameObject) && Cursor)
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

        if (inputAction == InputManager.PlayerControls.ShopActions.Directional)
        {
            // Identificar que flecha digitaron
            var axis = inputAction.ReadValue<Vector2>();
            // Horizontal wins over vertical: right 3, left 1, up 0, down 2, none -1, and -1
            // matches no hero.
            int index = axis.x > 0 ? 3 : axis.x < 0 ? 1 : axis.y > 0 ? 0 : axis.y < 0 ? 2 : -1;

            var allHeroes = HotkeyManager.GetHotkeysOfType<PartyHero>();
            var selected = allHeroes.Where(x => x.Index == index).FirstOrDefault();

            SendToSelectedHero(selected);
            return;
        }

        if (inputAction == InputManager.PlayerControls.ShopActions.L1)
        {
            var allHeroes = HotkeyManager.GetHotkeysOfType<PartyHero>();
            // L1 reaches the hero with Index 4, which arrows cannot produce.
            var selected = allHeroes.Where(x => x.Index == 4).FirstOrDefault();
            SendToSelectedHero(selected);
            return;
        }
    }

    /// <summary>
    /// Unlike the party item version, consumables get no special case. A direct hand-off pops the
    /// state without resetting the cursor, and a hero with no free cell gets a swap state pushed on
    /// top of this one.
    /// </summary>
    void SendToSelectedHero(PartyHero selected)
    {
        if (!selected || (selected.HeroDataL == null))
            return;

        if (selected.heroItems.GetEmptyItemCell())
        {
            selected.FilterDragInteraction(ShopItem.gameObject, false);
            InputManager.RemoveState(this);
        }
        else
            InputManager.AddState(new ShopItemSwapInputState(GameObject, selected) { FatherState = this });
    }
}
