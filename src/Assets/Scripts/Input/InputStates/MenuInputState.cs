/*
 * Pointer state for menus with no behaviour beyond the base.
 */
using UnityEngine;

public class MenuInputState : PointerStateBase
{
    public MenuInputState(GameObject gameObject) : base(gameObject) { }
}
