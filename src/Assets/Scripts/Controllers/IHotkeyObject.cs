/*
 * Asks an object whether it accepts a hotkey for the given selection.
 */
using UnityEngine;

public interface IHotkeyObject
{
    bool HotkeyCanReceive(GameObject selectedObject);
}
