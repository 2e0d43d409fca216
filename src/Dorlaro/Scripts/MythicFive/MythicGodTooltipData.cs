/*
 * Builds a one-column tooltip layout once in Awake: a basic entry for TextKey, then one skill
 * entry for each key in skillsKeys, in list order. The layout is parented under this object, and
 * ShowTooltip fills it with the attribute controller found in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class MythicGodTooltipData : MonoBehaviour
{
    [SerializeField] private string TextKey;
    [SerializeField] private List<string> skillsKeys = new List<string>();

    private AttributeController attributeController;
    TooltipColumnOrder tooltipFramework;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();

        List<TooltipManager.TooltipTypeKey> frameworkAux = new List<TooltipManager.TooltipTypeKey>();

        frameworkAux.Add(new TooltipManager.TooltipTypeKey(TooltipType.basic, TextKey));

        skillsKeys.ForEach(key => frameworkAux.Add(new TooltipManager.TooltipTypeKey(TooltipType.skill, key)));

        tooltipFramework = TooltipManager.GenerateColumnSetUp(new List<List<TooltipManager.TooltipTypeKey>> { frameworkAux });
        tooltipFramework.transform.SetParent(transform);
    }

    public void ShowTooltip()
    {
        TooltipManager.Instance.SetUpWithPreset(tooltipFramework, attributeController);
    }
}
