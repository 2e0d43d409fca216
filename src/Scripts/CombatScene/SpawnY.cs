/// <summary>
/// Vertical spawn row: top, middle or bottom.
/// </summary>
public enum SpawnY
{
    Top,
    Mid,
    Bot
}
