/*
 * Handles pointer input for a deity icon: it shows the tooltip from MythicGodTooltipData and
 * forwards drops to the shrine. Hovering plays a sound and shows the tooltip unless a drag is in
 * progress; pressing or leaving ends it. ShowTooltip, the ITooltipHaver entry point, first places
 * the tooltip at this object's position.
 */
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;

public class MythicGodTooltip : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler, IDropHandler, ITooltipHaver
{
    [SerializeField] MythicGodTooltipData data;

    public Color titleColor = Color.white;
    [SerializeField] ShrineController shrineController;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.dragging)
            return;
        AudioMenuOpener.Play(Data.SoundType.MenuBuy);
        data.ShowTooltip();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnDrop(PointerEventData eventData)
    {
        // The shrine reference may be left unassigned, in which case the drop is ignored.
        shrineController?.FilterDragInteraction(eventData.pointerDrag);
    }

    public void ShowTooltip()
    {
        TooltipManager.SetControllerPosition(transform.position);
        data.ShowTooltip();
    }

    public void HideTooltip()
    {
        TooltipManager.Instance.End();
    }
}
