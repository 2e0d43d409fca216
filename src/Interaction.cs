/// <summary>
/// The interaction a map node opens: Mystery sets Default and Treasure sets Treasure.
/// </summary>
public enum Interaction
{
    Noone,
    Default,
    Treasure
}
