/// <summary>
/// Shop kinds; None is the zero value that a new field starts with.
/// </summary>
public enum ShopType
{
    None,
    ShopHero,
    ShopItem,
    PartyHero
}
