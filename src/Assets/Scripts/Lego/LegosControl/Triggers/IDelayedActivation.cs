/// <summary>
/// Lets something with a delayed activation take a new delay value.
/// </summary>
public interface IDelayedActivation
{
    void SetTimer(float newDelay);
}
