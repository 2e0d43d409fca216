/*
 * Keeps the toggle, GlobalOptions.steamRestore and the "SteamRestore" pref in step, loading on
 * Start and on every enable. Turning the option on also loads Steam achievements and unlocks zones
 * through achievements, each only when its manager exists. Turning it off only saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestoreSteamAchievementsMenuToogle : MonoBehaviour
{
    [SerializeField] public bool state;
    [SerializeField] private ToggleController toggle;

    private void Start()
    {
        LoadOption();
    }

    private void OnEnable()
    {
        LoadOption();
    }

    public void Toggle()
    {
        state = !state;
        toggle.SetState(state);
        SaveOption();
        if (state == true)
        {
            AchievementManager.Instance?.LoadSteamAchieves();
            ZonesManager.Instance?.UnlockThroughAchievement();
        }
    }

    public void SaveOption()
    {
        GlobalOptions.Instance.steamRestore = state;
        PlayerPrefs.SetInt("SteamRestore", state ? 1 : 0);
    }

    public void LoadOption()
    {
        // The current state is the default, so an unsaved pref keeps the inspector value.
        state = PlayerPrefs.GetInt("SteamRestore", state ? 1 : 0) == 1;
        GlobalOptions.Instance.steamRestore = state;
        toggle.SetState(state);
    }
}
