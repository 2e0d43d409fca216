/*
 * Stores an on/off tooltip size option in PlayerPrefs and shows it on a marker object. With no
 * saved value, it defaults to on in controller mode and off when the mouse is active, judged at
 * read time. The state field is static and shared by every instance.
 */
using UnityEngine;

public class TooltipSizeExtra : MonoBehaviour
{
    [SerializeField] private GameObject marker;
    public static string TooltipSizeExtraPref = "TooltipSizeExtraPref";

    private static bool state;

    private void OnEnable()
    {
        LoadOption();
    }

    public void Toggle()
    {
        state = !state;
        marker.SetActive(state);
        SaveOption();
    }

    private void SaveOption()
    {
        PlayerPrefs.SetInt(TooltipSizeExtraPref, state ? 1 : 0);
    }

    private void LoadOption()
    {
        state = PlayerPrefs.GetInt(TooltipSizeExtraPref, InputManager.IsMouseActive ? 0 : 1) == 1;
        marker.SetActive(state);
    }



    public static bool GetTooltipSizeExtra()
    {
        return PlayerPrefs.GetInt(TooltipSizeExtraPref, InputManager.IsMouseActive ? 0 : 1) == 1;
    }

}
