/*
 * Keeps the toggle, GlobalOptions.pauseOutFocus and the "PauseOutFocus" pref in step. It loads on
 * Start and on every enable, and saves each time Toggle flips the state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PositivityMode : MonoBehaviour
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
    }

    public void SaveOption()
    {
        GlobalOptions.Instance.pauseOutFocus = state;
        PlayerPrefs.SetInt("PauseOutFocus", state ? 1 : 0);
    }

    public void LoadOption()
    {
        // The current state is passed as the default, so with no saved pref the inspector value is
        // kept.
        state = PlayerPrefs.GetInt("PauseOutFocus", state ? 1 : 0) == 1;
        GlobalOptions.Instance.pauseOutFocus = state;
        toggle.SetState(state);
    }
}
