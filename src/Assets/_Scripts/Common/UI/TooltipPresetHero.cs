/*
 * Tooltip preset for heroes that adds editable description and alternate flavor text.
 */
using UnityEngine;

public class TooltipPresetHero : TooltipPreset
{
    [TextArea(2, 5)]
    public string Description;
    [TextArea(2, 5)]
    public string FlavorAlt;
}
