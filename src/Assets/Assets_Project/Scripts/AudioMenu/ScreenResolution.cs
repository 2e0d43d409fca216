using Lean.Localization;
using TMPro;
using UnityEngine;

/// <summary>
/// The screen resolution option of the options menu: shows the chosen resolution, kept in PlayerPrefs.
/// </summary>
public class ScreenResolution : MonoBehaviour
{
    private const string WidthPref = "ScreenResolutionWidth";
    private const string HeightPref = "ScreenResolutionHeight";

    // The Steam Deck's screen.
    private const int SteamDeckWidth = 1280;
    private const int SteamDeckHeight = 800;

    [SerializeField] private TMP_Text display;

    public static void SetSteamDeckConfig()
    {
        PlayerPrefs.SetInt(WidthPref, SteamDeckWidth);
        PlayerPrefs.SetInt(HeightPref, SteamDeckHeight);
    }

    public void UpdateScreenRes()
    {
        if (PlayerPrefs.HasKey(WidthPref) && PlayerPrefs.HasKey(HeightPref))
            display.text = PlayerPrefs.GetInt(WidthPref) + "x" + PlayerPrefs.GetInt(HeightPref);
        else
            display.text = LeanLocalization.GetTranslationText("Default");
    }
}
