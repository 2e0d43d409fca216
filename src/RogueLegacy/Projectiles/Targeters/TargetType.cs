/// <summary>
/// Target categories, All through Nearest, numbered in declaration order.
/// </summary>
public enum TargetType
{
    All,
    Ally,
    Enemy,
    FakePet,
    Nearest
}
