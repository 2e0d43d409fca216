/*
 * Reroll tooltip for controller navigation. Selection plays a hover sound, and ShowTooltip anchors
 * the tooltip here with the dicehover text and the reroll cost read from ShopData at call time.
 */
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;

public class RerollTooltipSelector : MonoBehaviour, ISelectHandler, ITooltipHaver
{
    string textKey = "dicehover";
    public void OnSelect(BaseEventData eventData)
    {
        AudioMenuOpener.Play(Data.SoundType.Hover);
        
    }

    public void ShowTooltip()
    {
        TooltipManager.SetControllerPosition(this.transform.position);
        TooltipManager.Instance.SetUpRerollCost(textKey, ShopData.Instance.RerollCost);
    }

    public void HideTooltip()
    {
        TooltipManager.Instance.End();
    }
}
