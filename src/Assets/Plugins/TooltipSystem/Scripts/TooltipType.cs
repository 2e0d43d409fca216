/// <summary>
/// Tooltip kinds; each member's integer value follows its declared position from zero.
/// </summary>
public enum TooltipType
{
    basic,
    buff,
    hero,
    item,
    pet,
    skill,
    skillLocked
}
