/*
 * Writes 0 to two PlayerPrefs event keys when the object starts.
 */
using UnityEngine;

public class DisableEvents : MonoBehaviour
{
    private void Start()
    {
        PlayerPrefs.SetInt("HalloweenEvent", 0);
        PlayerPrefs.SetInt("XmasEvent", 0);
    }
}
