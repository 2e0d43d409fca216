/*
 * Static registry of enabled HotkeyControllers. ShowHotkeyObjects asks each one to display its
 * badge for a selected object, HideHotkeyObjects clears every badge, and GetHotkeysOfType collects
 * components of one type from the registered objects. Awake keeps the first instance and destroys
 * the GameObject of any later one, while the list itself is static and shared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HotkeyManager : MonoBehaviour
{
    private static List<HotkeyController> registeredHotkeys = new List<HotkeyController>();

    static HotkeyManager Instance;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
    }

    public static void AddHotkeyObject(HotkeyController hotkeyObject)
    {
        registeredHotkeys.Add(hotkeyObject);
    }

    public static void RemoveHotkeyObject(HotkeyController hotkeyObject)
    {
        registeredHotkeys.Remove(hotkeyObject);
    }

    public static void ShowHotkeyObjects(GameObject activateObject)
    {
        foreach (var item in registeredHotkeys)
        {
            item.CanReceiveActive(activateObject);
        }
    }

    public static void HideHotkeyObjects()
    {
        foreach (var item in registeredHotkeys)
        {
            item.AbortActiveHotkeys();
        }
    }

    public static List<T> GetHotkeysOfType<T>() where T : Object
    {
        // Controllers whose object has no T are dropped; results keep registration order.
        return registeredHotkeys.Select(x => x.GetComponent<T>()).Where((x) => x != null).ToList();
    }
}
