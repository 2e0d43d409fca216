/*
 * Skill tooltip preset; Cooldown and Description are hidden in the inspector and are written at
 * runtime by TooltipPresetSkillPositional.
 */
using UnityEngine;

public class TooltipPresetSkill : TooltipPreset
{
    [TextArea(2, 5)]
    public string Title;
    [HideInInspector]
    public string Cooldown;
    [HideInInspector]
    public string Description;
}
