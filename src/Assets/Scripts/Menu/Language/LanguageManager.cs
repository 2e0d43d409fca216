/*
 * Shows or hides a language panel. Each time it is enabled, it sets the title to the translated
 * "Language" label, a colon, and the translation of targetLanguage.
 */
using Lean.Localization;
using TMPro;
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    [SerializeField] public TMP_Text title;
    string targetLanguage;
    private void OnEnable()
    {
        title.text = LeanLocalization.GetTranslationText("Language") + ":" + LeanLocalization.GetTranslationText(targetLanguage);
    }

    public void Open()
    {
        panel.SetActive(true);
    }
    public void Close()
    {
        panel.SetActive(false);
    }
}
