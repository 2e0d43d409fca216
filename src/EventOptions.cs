// 0 is left for the normal game, without an event (EventSetter.GetEventKey returns "").
public enum EventOptions
{
    Halloween = 1,
    Xmas = 2
}
