/*
 * Tracks which pause-related screen is open and keeps the cursor lock, audio menu, achievement
 * view and compendium in step with it. Pause toggles from any state, and the Started and Closed
 * methods switch screens directly. Losing window focus or opening the Steam overlay can also open
 * the pause screen. A single instance persists across scenes.
 */
using Steamworks;
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    [SerializeField] private bool debugMode = false;
    public static PauseMenu Instance;
    private MenuState state = MenuState.closed;
    /// <summary>
    /// Kept in a field so the Steam callback stays referenced while the menu exists.
    /// </summary>
    protected Callback<GameOverlayActivated_t> overlayIsOn;

    public void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        // Without an initialised Steam client no overlay callback is created.
        if (!SteamManager.Initialized)
            return;
        overlayIsOn = Callback<GameOverlayActivated_t>.Create(PauseGameIfSteamOverlayOn);
    }

    void PauseGameIfSteamOverlayOn(GameOverlayActivated_t callback)
    {
        if (state == MenuState.closed)
            StartedPauseScreen();
    }
    
    public bool Pause()
    {
        TooltipManager.Instance?.End();
        // From closed it opens the main menu; from any open screen it goes straight to closed, so
        // using it on the achievement or compendium screen doesn't return to the main menu.
        // Returns true when a menu is now open.
        switch (state)
        {
            case MenuState.closed:
                Cursor.lockState = CursorLockMode.None;
                AudioMenuOpener.Instance.Open();
                state = MenuState.main;
                break;
            case MenuState.main:
                Cursor.lockState = CursorLockMode.Locked;
                AudioMenuOpener.Instance.Close();
                state = MenuState.closed;
                break;
            case MenuState.achievements:
                Cursor.lockState = CursorLockMode.Locked;
                AchievementManager.Instance.Hide();
                state = MenuState.closed;
                break;
            case MenuState.compendiumItems:
                Cursor.lockState = CursorLockMode.Locked;
                CompendiumController.Instance.Hide();
                state = MenuState.closed;
                break;
        }
        return state != MenuState.closed;
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (debugMode)
            return;

        // Losing focus always frees the cursor; regaining focus locks it again only when no menu
        // is open.
        if (!hasFocus)
        {
            Cursor.lockState = CursorLockMode.None;
            TooltipManager.Instance?.End();
        }
        else
        {
            if (state == MenuState.closed)
                Cursor.lockState = CursorLockMode.Locked;
        }
          
        if (!GlobalOptions.Instance.pauseOutFocus)
            return;
        // With the option on, losing focus opens the pause screen only while a combat spawner
        // exists and no menu is open.
        if(!hasFocus && CombatSpawner.Instance)
        {
            if (state == MenuState.closed)
                StartedPauseScreen();
        }
    }

    public void StartedAchievementScreen()
    {
        AudioMenuOpener.Instance.Close();
        AchievementManager.Instance.Show();
        state = MenuState.achievements;
    }

    public void StartedPauseScreen()
    {
        AudioMenuOpener.Instance.Open();
        state = MenuState.main;
    }

    public void StartedCompendiumScreen()
    {
        AudioMenuOpener.Instance.Close();
        CompendiumController.Instance.Show();
        state = MenuState.compendiumItems;
    }

    public void ClosedAchievementScreen()
    {
        TooltipManager.Instance?.End();
        AchievementManager.Instance.Hide();
        state = MenuState.closed;
    }

    public void ClosedMenuScreen()
    {
        TooltipManager.Instance?.End();
        AudioMenuOpener.Instance.Close();
        state = MenuState.closed;
    }

    public void ClosedCompendiumScreen()
    {
        TooltipManager.Instance?.End();
        CompendiumController.Instance.Hide();
        state = MenuState.closed;
    }

}
