/// <summary>
/// Horizontal spawn column: left, middle or right.
/// </summary>
public enum SpawnX
{
    Left,
    Mid,
    Right
}
