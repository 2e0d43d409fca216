/*
 * Panel for picking the difficulty: opening reloads the stored value, shows it in the title and
 * reloads every toggler; closing hides the panel and saves. SetDifficulty writes only
 * DifficultyManager's value and the title, and both it and UpdatePanel return early while
 * ForceNormalDifficulty is set, so the title then keeps its existing text.
 */
using Lean.Localization;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class DifficultyPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private TMP_Text title;
    [SerializeField]
    public List<DifficultyToggler> togglers;
    [SerializeField]
    public ShopPlayButtonEnabler shopPlayButton;
    private bool toggleSet;

    private void OnEnable()
    {
        DifficultyManager.Instance.LoadDifficulty();
        UpdatePanel();
    }
    public void SetDifficulty(int _difficulty)
    {
        if (DifficultyManager.Instance.ForceNormalDifficulty)
        {
            return;
        }
        
        DifficultyManager.Instance.Difficulty = _difficulty;

        var difficultyTranslation = ColorManager.Instance.ReplaceColorTags(LeanLocalization.GetTranslationText(DifficultyManager.Instance.IntToDifficulty(_difficulty)));

       // The title is the translated "Difficulty" label followed by the translated level name,
       // colored with the ColorManager key of the lowercased English name, e.g. 1 gives key
       // "normal".
       title.text = LeanLocalization.GetTranslationText("Difficulty") + ": <color=" + ColorManager.Instance.GetKeyHex(DifficultyManager.Instance.IntToDifficulty(_difficulty).ToLower()) + ">" + difficultyTranslation + "</color>";
    }

    public void Open()
    {
        panel.SetActive(true);
        DifficultyManager.Instance.LoadDifficulty();
        UpdatePanel();
        UpdateStartButtonBasedOnToggles();
    }

    private void UpdateStartButtonBasedOnToggles()
    {
        // toggleSet makes the subscription happen once, so reopening the panel does not attach the
        // handler again and refresh the play button several times per toggle.
        if (toggleSet)
            return;

        foreach (var toggle in togglers)
        {
            toggle.OnDifficultyToggleChange += _ =>
            {
                if (shopPlayButton)
                    shopPlayButton.UpdateStateBasedOnPlayerPrefs();
            };
        }

        toggleSet = true;
    }

    public void Close()
    {
        panel.SetActive(false);
        DifficultyManager.Instance.SaveDifficulty();
    }

    public void UpdatePanel()
    {
        if (DifficultyManager.Instance.ForceNormalDifficulty)
        {
            return;
        }

        SetDifficulty(DifficultyManager.Instance.Difficulty);

        foreach (var toggle in togglers)
        {
            toggle.LoadOption();
        }
    }
}
