using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     Creates a group of tooltips to be displayed as a column
/// </summary>
public class TooltipColumnSetup : MonoBehaviour
{
    /// <summary>
    /// Each entry is one preset belonging to this column.
    /// </summary>
    [SerializeField] public List<TooltipPreset> Presets = new List<TooltipPreset>();
}
