/*
 * Switches every Lean Localization instance to the given language name.
 */
using Lean.Localization;
using UnityEngine;

public class LanguageChangeWithTrigger : MonoBehaviour
{
    public void SetLanguage(string _lang)
    {
        LeanLocalization.SetCurrentLanguageAll(_lang);
    }
}
