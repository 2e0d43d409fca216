using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This class is attatched to the synergy icons in the top left. It displays a tooltip showing the value on Pointer Enter.
/// </summary>
public class SynergyTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public SynergyData synergy;
    /// <summary>
    /// No tooltip and no sound without SynergyData, but exit always ends the tooltip.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (synergy)
        {
            TooltipManager.Instance.SetUpSynergy(synergy);
            AudioMenuOpener.Play();
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }
}
