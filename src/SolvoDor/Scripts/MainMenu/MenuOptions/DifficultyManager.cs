/*
 * Persistent singleton that holds the chosen difficulty as an int and stores it in PlayerPrefs
 * under "Difficulty"; ForceNormalDifficulty pins it to 1 in Awake and on every load. A later copy
 * destroys only its own component.
 */
using UnityEngine;

public class DifficultyManager : MonoBehaviour
{
    public bool ForceNormalDifficulty;
    public int Difficulty;
    public static DifficultyManager Instance;
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this);
            return;
        }

        if (ForceNormalDifficulty)
        {
            Difficulty = 1;
        }

        Instance = this;
        DontDestroyOnLoad(Instance);
    }
    private void Start()
    {
        LoadDifficulty();
    }
    /// <summary>
    /// Maps 0, 1 and 2 to names that DifficultyPanel uses as translation and color keys; any other
    /// value, negatives included, gives "Personalized".
    /// </summary>
    public string IntToDifficulty(int _value)
    {
        switch (_value)
        {
            case 0: return "Easy";
            case 1: return "Normal";
            case 2: return "Hard";
            default:
                return "Personalized";
        }

    }
    // Difficulty Save
    public void SaveDifficulty()
    {
        PlayerPrefs.SetInt("Difficulty", Difficulty);
        WickedSaveManager.Instance.SaveAll();
    }

    public void LoadDifficulty()
    {
        if (ForceNormalDifficulty)
        {
            Difficulty = 1;
            return;
        }

        // The current value is the fallback, so with no saved key Difficulty keeps its inspector
        // value.
        Difficulty = PlayerPrefs.GetInt("Difficulty", Difficulty);
    }
}
