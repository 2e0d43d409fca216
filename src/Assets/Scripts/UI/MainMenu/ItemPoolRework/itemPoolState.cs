/// <summary>
/// Item pool states; favored is an alias that shares favorite's value, 1.
/// </summary>
public enum itemPoolState
{
    neutral,
    favorite,
    banned,
    favored = favorite
}
