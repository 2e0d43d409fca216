/*
 * Shows or hides one assigned panel by switching its active state.
 */
using UnityEngine;

public class GenericOverlayScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;

    public void Open()
    {
        panel.SetActive(true);
    }

    public void Close()
    {
        panel.SetActive(false);
    }
}
