/*
 * A cooldown contract: callbacks on entering and on reset, plus a coolup query.
 */
using System;

public interface ICooldown
{
    Action<float> OnCooldownEnter { get; set; }
    Action OnCooldownReset { get; set; }

    float GetCoolup();
}
