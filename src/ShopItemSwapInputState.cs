/*
 * Lets the player pick one of a hero's items to swap with the object that opened this state. Enter
 * locks the selection, fades the hero's items and, one frame later, selects the first item and
 * attaches a cursor to it. Input is ignored until then. Each directional move re-attaches the
 * cursor to the newly selected item. Exit unlocks, fades back, drops the cursor and reselects the
 * FatherState object a frame later.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;

public class ShopItemSwapInputState : InputStateBase
{
    ShopHeroItems heroItems;
    /// <summary>
    /// Set one frame after Enter. Until then, ReceiveInput drops every action.
    /// </summary>
    bool setUpFlag;
    CursorController Cursor;

    /// <summary>
    /// Never assigned elsewhere in this class, so the cursor sits right on each item.
    /// </summary>
    Vector3 Offset = Vector3.zero;

    public ShopItemSwapInputState(GameObject gameObject, PartyHero partyHero) : base(gameObject) =>
        heroItems = partyHero.heroItems;

    public override void Enter()
    {
        InputManager.LockSelected = true;

        // Buscar un objeto valido
        PartyItem firstItem = heroItems.GetItems()[0];

        heroItems.Fader(true);

        heroItems.StartCoroutine(WickedExtensions.Wait1Frame(() =>
        {
            setUpFlag = true;
            InputManager.SelectObject(firstItem.gameObject);
            Select(firstItem);
        }));
    }

    public override void Exit()
    {
        InputManager.LockSelected = false;

        heroItems.Fader(false);

        ControllerCursorSelector.DismissCursor(Cursor); // Destruir instanciado

        heroItems.StartCoroutine(WickedExtensions.Wait1Frame(() =>
            InputManager.SelectObject(FatherState.GameObject)));
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        if (!setUpFlag)
            return;

        // El jugador eligió un ítem
        if (inputAction == InputManager.PlayerControls.ShopActions.Action)
        {
            // El objeto seleccionado en el momento
            if (!InputManager.SelectedGameObject.TryGetComponent<PartyItem>(out var partyItem))
                return;

            // Filtrar
            if (partyItem.ItemDataL == null)
                return;

            // Receives the object that opened this state. A false result keeps the swap open so
            // another item can be tried.
            if (!partyItem.FilterInteraction(GameObject))
                return;

            RemoveRecursive();

            if (Cursor)
                Cursor.Reset();

            // Selection moves to the FatherState object at once here, in addition to the deferred
            // reselect in Exit.
            EventSystem.current.SetSelectedGameObject(FatherState.GameObject);

            return;
        }

        if (inputAction == InputManager.PlayerControls.ShopActions.Cancel)
        {
            RemoveRecursive();
            return;
        }

        if (inputAction == InputManager.PlayerControls.ShopActions.Directional)
        {
            // Obtener componente del seleccionado actualmente
            Select(InputManager.SelectedGameObject.GetComponent<PartyItem>());
        }
    }

    /// <summary>
    /// Drops the previous cursor before requesting one on the new item, so only one exists at a
    /// time. An item without data shows only the move and cancel options.
    /// </summary>
    void Select(PartyItem partyItem)
    {
        if (Cursor)
            ControllerCursorSelector.DismissCursor(Cursor);

        InputManager.SelectObject(partyItem.gameObject);

        Cursor = ControllerCursorSelector.RequestCursor(partyItem.gameObject, Offset);

        if (!Cursor)
            return;

        var options = new System.Collections.Generic.List<(Sprite, string)>();

        if (partyItem.ItemDataL != null)
            options.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Action), "InputSelect"));

        options.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Directional), "InputSelectItem"));
        options.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Cancel), "InputCancel"));

        Cursor.SetUp(options);
    }
}
