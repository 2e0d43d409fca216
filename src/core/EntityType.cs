/// <summary>
/// Kinds an entity can have; NoType is first, so it is the default value.
/// </summary>
public enum EntityType
{
    NoType,
    Unit,
    HiddenUnit,
    Enemy,
    Projectile,
    Skill,
    character
}
