/*
 * Reroll tooltip for the mouse. Entering shows the dicehover text with the current cost, plays a
 * hover sound and shows hotkeyObject when mouse input is active. Pressing or leaving ends the
 * tooltip, and leaving also hides the hotkey, which Start hides at first.
 */
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;

public class RerollTooltipUpdate : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    string textKey = "dicehover";
    [SerializeField] private GameObject hotkeyObject;
    private void Start()
    {
        hotkeyObject.SetActive(false);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Skipped during a drag so no tooltip opens while something is carried over the button.
        if (eventData.dragging) return;
        TooltipManager.Instance.SetUpRerollCost(textKey, ShopData.Instance.RerollCost);
        AudioMenuOpener.Play(Data.SoundType.Hover);
        if(InputManager.IsMouseActive)
            hotkeyObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
        hotkeyObject.SetActive(false);
    }
}
