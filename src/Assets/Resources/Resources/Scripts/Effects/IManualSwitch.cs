/// <summary>
/// Switches an effect; calling SetState with no argument passes false.
/// </summary>
public interface IManualSwitch
{
    void SetState(bool active = false);
}
