// Stand-in for Lean.Localization.LeanLocalizedTextMeshProUGUI (Lean Localization): sets the TextMesh Pro text of its
// object to its phrase in the current language when enabled and whenever the language changes; a name with no
// phrase leaves the text as written (its fallback).
using TMPro;
using UnityEngine;

namespace Lean.Localization
{
    internal sealed class LeanLocalizedTextMeshProUGUI : MonoBehaviour
    {
        [SerializeField] internal string TranslationName;
        [SerializeField] internal string FallbackText;

        private void OnEnable()
        {
            LeanLocalization.OnLocalizationChanged += UpdateLocalization;
            UpdateLocalization();
        }

        private void OnDisable()
        {
            LeanLocalization.OnLocalizationChanged -= UpdateLocalization;
        }

        private void UpdateLocalization()
        {
            TMP_Text text = GetComponent<TMP_Text>();
            if (FallbackText == null) FallbackText = text.text;
            text.text = LeanLocalization.GetTranslationText(TranslationName, FallbackText);
        }
    }
}
