/*
 * Opens the compendium through the pause menu's compendium screen.
 */
using UnityEngine;

public class CompendiumInterfaceTrigger : MonoBehaviour
{
    public void Show()
    {
        PauseMenu.Instance.StartedCompendiumScreen();
    }
}
