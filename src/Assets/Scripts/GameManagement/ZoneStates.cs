/// <summary>
/// A zone's progress state; values are numbered from zero in order.
/// </summary>
public enum ZoneStates
{
    Locked,
    Unlocked,
    Beaten,
    Disabled
}
