/// <summary>
/// Five buff identifiers, numbered zero to four in declaration order.
/// </summary>
public enum BuffId
{
    AtkSpeedBerserk,
    Barkskin,
    DmgUp,
    HeroSpecific1,
    SynergyBarrier
}
