/*
 * Base for tiered bonuses, holding the synergy count needed to reach a tier.
 */
using System;

[Serializable]
public abstract class ThresholdObject
{
    public int Threshold;
}
