/*
 * Keeps one persistent instance that holds the selected input scheme index, stepping it forward or
 * back through a fixed set of scheme labels and wrapping at both ends. Each step saves the index
 * to PlayerPrefs, shows the localized label, and passes the new index to subscribers of the static
 * event. Awake loads the saved index before the first label update.
 */
using System;
using Lean.Localization;
using TMPro;
using UnityEngine;

public class InputTypeManager : MonoBehaviour
{
    [SerializeField] TMP_Text inputDisplay;

    public int inputType;
    public static Action<int> OnInputTypeChange;
    public static InputTypeManager Instance;

    /// <summary>
    /// Must not exceed the length of inputNames, or UpdateText indexes past the array.
    /// </summary>
    public int inputNumber = 4;

    string[] inputNames = {"WASD/Mouse", "Twin Sticks", "Mouse Only", "WASD/Arrows Only" };

    public void Awake()
    {
        // A duplicate destroys its own object and stops, so the first instance's state is kept.
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        LoadInput();
        UpdateText();
    }

    public void NextInput()
    {
        inputType++;

        // With 4 schemes, index 3 steps to 4 and wraps to 0.
        if(inputType >= inputNumber)
        {
            inputType = 0;
        }

        SaveInput();
        UpdateText();
        OnInputTypeChange?.Invoke(inputType);

    }

    public void PrevInput()
    {
        inputType--;

        if(inputType < 0)
        {
            inputType = inputNumber - 1;
        }

        SaveInput();
        UpdateText();
        OnInputTypeChange?.Invoke(inputType);
    }

    public void UpdateText()
    {
        inputDisplay.text = LeanLocalization.GetTranslationText(inputNames[inputType]);
    }

    public void SaveInput()
    {
        PlayerPrefs.SetInt("InputType", inputType);
    }

    public void LoadInput()
    {
        if (PlayerPrefs.HasKey("InputType"))
		    inputType = PlayerPrefs.GetInt("InputType", inputType);
    }
    
}
