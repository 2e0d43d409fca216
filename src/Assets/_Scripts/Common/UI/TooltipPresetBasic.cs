/// <summary>
/// Tooltip preset that adds a single TooltipKey string to the shared preset settings.
/// </summary>
public class TooltipPresetBasic : TooltipPreset
{
    public string TooltipKey;
}
