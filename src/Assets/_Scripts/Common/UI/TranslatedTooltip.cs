/*
 * Opens a localized tooltip from a translation key, either on hover or when ShowTooltip is called
 * through ITooltipHaver, and closes it on pointer down, pointer exit or HideTooltip.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This class is attatched to UI elements to display a tooltip pulled from a translation key.
/// </summary>
public class TranslatedTooltip : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler, ITooltipHaver
{
    public string textKey;
    /// <summary>
    /// When set, SetUpShift receives both keys instead of the single-key setup.
    /// </summary>
    public string textAdvancedKey = "";
    [SerializeField] bool rawKey;
    [SerializeField] float extraSize;

    public void OnPointerDown(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering while something is dragged shows nothing, and an empty textKey disables the
        // tooltip entirely.
        if (eventData.dragging)
            return;

        if (textKey == "")
            return;

        AudioMenuOpener.Play();

        // Unless rawKey is set, the single key loses its spaces and is lowercased, e.g. "Gold
        // Coin" becomes "goldcoin".
        if (textAdvancedKey != "")
        {
            TooltipManager.Instance.SetUpShift(textKey, textAdvancedKey, extraSize);
        }
        else
            TooltipManager.Instance.SetUpUsingKeyRaw(rawKey ? textKey : textKey.Replace(" ", "").ToLower(), extraSize);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    /// <summary>
    /// Unlike hover, this moves the tooltip to this object's position first, ignores dragging and
    /// plays no sound.
    /// </summary>
    public void ShowTooltip()
    {
        if (textKey == "")
            return;

        TooltipManager.SetControllerPosition(transform.position);

        if (textAdvancedKey != "")
        {
            TooltipManager.Instance.SetUpShift(textKey, textAdvancedKey, extraSize);
        }
        else
            TooltipManager.Instance.SetUpUsingKeyRaw(rawKey ? textKey : textKey.Replace(" ", "").ToLower(), extraSize);
    }

    public void HideTooltip()
    {
        TooltipManager.Instance.End();
    }
}
