/*
 * Shows a two-entry tooltip for a bless icon: a basic text from TextKey and a skill text whose key
 * gets "Skill" for a bless or "SkillNegative" otherwise. For example, key "X" with IsBless false
 * reads "XSkillNegative". Pointer entry and ShowTooltip build the tooltip, and exit, press or
 * HideTooltip end it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DreekBlessTooltip : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler, ITooltipHaver
{
    public string TextKey = "";
    public bool IsBless = false;

    AttributeController attributeController;

    TooltipColumnOrder tooltipFramework;

    void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // An empty key or a drag in progress shows nothing.
        if (TextKey == "" || eventData.dragging) { return; }

        AudioMenuOpener.Play(Data.SoundType.Tooltip);
        // Each build destroys the previous layout object before making a new one, so each icon
        // keeps at most one.
        if (tooltipFramework != null)
            Destroy(tooltipFramework);

        tooltipFramework = TooltipManager.GenerateColumnSetUp(
                new()
                {
                    new()
                    {
                        new(TooltipType.basic, TextKey),
                        IsBless ? new(TooltipType.skill, TextKey + "Skill") : new(TooltipType.skill, TextKey + "SkillNegative"),
                    }
                }
            );

        TooltipManager.Instance.SetUpWithPreset(tooltipFramework, attributeController);
    }

    public void ShowTooltip()
    {
        if (TextKey == "") { return; }

        if (tooltipFramework != null)
            Destroy(tooltipFramework);

        tooltipFramework = TooltipManager.GenerateColumnSetUp(
                new()
                {
                    new()
                    {
                        new(TooltipType.basic, TextKey),
                        IsBless ? new(TooltipType.skill, TextKey + "Skill") : new(TooltipType.skill, TextKey + "SkillNegative"),
                    }
                }
            );

        // Unlike pointer entry, this path ignores dragging, plays no sound and places the tooltip
        // at this transform.
        TooltipManager.SetControllerPosition(transform.position);
        TooltipManager.Instance.SetUpWithPreset(tooltipFramework, attributeController);
    }

    public void HideTooltip()
    {
        TooltipManager.Instance.End();
    }
}
