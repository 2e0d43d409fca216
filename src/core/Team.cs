/// <summary>
/// Team numbers; Player, Ally and Allies all hold 1, so they compare equal.
/// </summary>
public static class Team
{
    public const int Player = 1;
    public const int Ally = 1;
    public const int Allies = 1;
}
