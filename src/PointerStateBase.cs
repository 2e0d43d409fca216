/*
 * Base state for a selectable object that shows a controller cursor. Enter selects the object,
 * requests a cursor at Offset and fills it with CursorOptions, and Exit dismisses that cursor.
 * Subclasses set Offset in their constructors and fill CursorOptions before calling base Enter.
 * Holding Shift on a controller shows the object's tooltip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class PointerStateBase : InputStateBase
{
    public CursorController Cursor;
    ITooltipHaver tooltipHaver;

    /// <summary>
    /// Sprite and label pairs that Enter passes to Cursor.SetUp.
    /// </summary>
    public List<(Sprite, string)> CursorOptions = new List<(Sprite, string)>();
    public Vector3 Offset = Vector3.zero;

    public PointerStateBase(GameObject gameObject) : base(gameObject) =>
        tooltipHaver = GameObject.GetComponent<ITooltipHaver>();

    public override void Enter()
    {
        // A missing or destroyed object returns early, so no cursor is requested and Cursor stays
        // unset.
        if (!GameObject)
            return;

        InputManager.SelectObject(GameObject);

        Cursor = ControllerCursorSelector.RequestCursor(GameObject, Offset);
        if (Cursor)
        {
            Cursor.SetUp(CursorOptions);
        }

        if (tooltipHaver != null)
            tooltipHaver.HideTooltip();
    }

    public override void Exit()
    {
        ControllerCursorSelector.DismissCursor(Cursor);

        if (tooltipHaver != null)
            tooltipHaver.HideTooltip();
    }

    public override void ReceiveInput(InputAction inputAction)
    {
        // The tooltip is shown on press and hidden on release, so it stays up only while Shift is
        // held. With the mouse active, this is skipped.
        if (!InputManager.IsMouseActive && inputAction == InputManager.PlayerControls.ShopActions.Shift && tooltipHaver != null)
        {
            if (inputAction.WasPressedThisFrame())
                tooltipHaver.ShowTooltip();
            else if (inputAction.WasReleasedThisFrame())
                tooltipHaver.HideTooltip();
        }
    }

    /// <summary>
    /// If a cursor is live, the options are redrawn at once. Otherwise they take effect on the next
    /// Enter.
    /// </summary>
    public void RedrawOptions(List<(Sprite, string)> newOptions)
    {
        CursorOptions = newOptions;
        if (Cursor)
            Cursor.SetUp(CursorOptions);
    }
}
