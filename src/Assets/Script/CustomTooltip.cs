/*
 * Fills the shared tooltip from inspector text. Each of its four fields uses its override when
 * set, otherwise a localized key built from baseKey. It opens on hover or ShowTooltip and closes
 * on pointer exit, pointer down or HideTooltip.
 */
using System;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Data;

public class CustomTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, ITooltipHaver
{
    [SerializeField] private string baseKey = "";
    [SerializeField] private string titleOverride = "";

    [SerializeField] private string synergyOverride = "";

    [SerializeField] private string descriptionOverride = "";

    [SerializeField] private string smallOverride = "";

    /// <summary>
    /// Closes the tooltip as soon as the element is pressed.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    /// <summary>
    /// Ignored while dragging; otherwise plays the menu select sound first.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.dragging)
            return;
        
        AudioMenuOpener.Play(SoundType.MENU_SELECT);

        // With no base key the overrides go in as they are, even if empty. This hover path passes
        // an extra 0 that ShowTooltip does not.
        if (baseKey == "")
        {
            TooltipManager.Instance.SetUp(titleOverride, synergyOverride, descriptionOverride, smallOverride, 0);
            return;
        }

        // The keys are baseKey, then baseKey plus "1", "2" and "3", for title, synergy,
        // description and small text; with baseKey "abc" the description key is "abc2". Literal \n
        // sequences become line breaks.
        TooltipManager.Instance.SetUp(
            titleOverride != ""
                ? titleOverride
                : LeanLocalization.GetTranslationText(baseKey, "", titleOverride).Replace("\\n", "\n"),
            synergyOverride != ""
                ? synergyOverride
                : LeanLocalization.GetTranslationText(baseKey + "1", "", synergyOverride).Replace("\\n", "\n"),
            descriptionOverride != ""
                ? descriptionOverride
                : LeanLocalization.GetTranslationText(baseKey + "2", "", descriptionOverride).Replace("\\n", "\n"),
            smallOverride != ""
                ? smallOverride
                : LeanLocalization.GetTranslationText(baseKey + "3", "", smallOverride).Replace("\\n", "\n")
        );
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void ShowTooltip()
    {
        if (baseKey == "")
        {
            TooltipManager.Instance.SetUp(titleOverride, synergyOverride, descriptionOverride, smallOverride);
            return;
        }

        TooltipManager.Instance.SetUp(
            titleOverride != ""
                ? titleOverride
                : LeanLocalization.GetTranslationText(baseKey, "", titleOverride).Replace("\\n", "\n"),
            synergyOverride != ""
                ? synergyOverride
                : LeanLocalization.GetTranslationText(baseKey + "1", "", synergyOverride).Replace("\\n", "\n"),
            descriptionOverride != ""
                ? descriptionOverride
                : LeanLocalization.GetTranslationText(baseKey + "2", "", descriptionOverride).Replace("\\n", "\n"),
            smallOverride != ""
                ? smallOverride
                : LeanLocalization.GetTranslationText(baseKey + "3", "", smallOverride).Replace("\\n", "\n")
        );
    }

    public void HideTooltip()
    {
        TooltipManager.Instance.End();
    }
}
