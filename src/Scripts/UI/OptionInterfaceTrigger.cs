/*
 * Show starts the pause screen through the PauseMenu singleton.
 */
using UnityEngine;

public class OptionInterfaceTrigger : MonoBehaviour
{
    public void Show()
    {
        PauseMenu.Instance.StartedPauseScreen();
    }
}
