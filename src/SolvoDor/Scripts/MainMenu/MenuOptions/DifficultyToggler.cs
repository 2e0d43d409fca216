/*
 * One on/off option stored in PlayerPrefs as 1 or 0 under OptionKey; Toggle flips it, updates the
 * ToggleController, saves through WickedSaveManager and then raises OnDifficultyToggleChange.
 */
using System;
using UnityEngine;

public class DifficultyToggler : MonoBehaviour
{
    [SerializeField]
    public bool state;
    [SerializeField]
    private ToggleController toggle;
    [SerializeField]
    public string OptionKey;
    public Action<DifficultyToggler> OnDifficultyToggleChange;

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
        OnDifficultyToggleChange?.Invoke(this);
    }




    public void SaveOption()
    {
        PlayerPrefs.SetInt(OptionKey, state ? 1 : 0);
        WickedSaveManager.Instance.SaveAll();
    }

    public void LoadOption()
    {
        // With no saved key, the current state, as set in the inspector, is kept.
        state = PlayerPrefs.GetInt(OptionKey, state ? 1 : 0) == 1;
        toggle.SetState(state);
    }

}
