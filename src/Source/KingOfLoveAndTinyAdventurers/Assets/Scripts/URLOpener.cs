/*
 * Opens the serialized url through Application.OpenURL when OpenUrl is called.
 */
using UnityEngine;

public class URLOpener : MonoBehaviour
{
    [SerializeField] string url = "https://store.steampowered.com/app/1059980/Just_King/";
    public void OpenUrl()
    {
        Application.OpenURL(url);
    }
}
