/*
 * Shows a hotkey badge on an object that implements IHotkeyObject when HotkeyManager broadcasts a
 * selected object this one accepts, choosing the mouse or controller badge from the current input.
 * It is registered with the manager only while enabled, and both badges are hidden at Start and
 * whenever the manager aborts.
 */
using UnityEngine;

public class HotkeyController : MonoBehaviour
{
    public IHotkeyObject HotkeyObject;
    [SerializeField] GameObject hotKeyImage;
    [SerializeField] GameObject hotKeyMouseImage;
    private void Awake()
    {
        HotkeyObject = GetComponent<IHotkeyObject>();
    }

    private void Start()
    {
        AbortActiveHotkeys();
    }

    private void OnEnable()
    {
        // Objects without an IHotkeyObject are never registered, so the manager never calls
        // CanReceiveActive on them.
        if (HotkeyObject != null)
            HotkeyManager.AddHotkeyObject(this);
    }

    private void OnDisable()
    {
        HotkeyManager.RemoveHotkeyObject(this);
    }

    public void CanReceiveActive(GameObject selectedObject)
    {
        if (HotkeyObject.HotkeyCanReceive(selectedObject))
        {
            if (InputManager.IsMouseActive)
            {
                // The mouse badge is optional; the controller badge is required.
                if (hotKeyMouseImage)
                    hotKeyMouseImage.SetActive(true);
            }
            else
            {
                hotKeyImage.SetActive(true);
            }
        }
    }

    public void AbortActiveHotkeys()
    {
        hotKeyImage.SetActive(false);
        if (hotKeyMouseImage)
            hotKeyMouseImage.SetActive(false);
    }
}
