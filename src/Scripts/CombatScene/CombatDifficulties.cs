/// <summary>
/// Spawn difficulty tiers; MapProgress maps node layers onto Normal1–Normal7, Event and Event2.
/// </summary>
public enum CombatDifficulties
{
    Normal1,
    Normal2,
    Normal3,
    Normal4,
    Normal5,
    Normal6,
    Normal7,
    Elite,
    Elite2,
    Elite3,
    Boss,
    Event,
    Event2
}
