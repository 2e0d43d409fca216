/// <summary>
/// Anything that can show and hide its own tooltip on request.
/// </summary>
public interface ITooltipHaver
{
    void ShowTooltip();
    void HideTooltip();
}
