/// <summary>
/// Four control commands; each member's integer value follows its declared position from zero.
/// </summary>
public enum TweenFloatyManipulatorType
{
    Activate,
    Stop,
    Pause,
    Play
}
