/*
 * Ties a hero to a target zone and an achievement index.
 */
using System;
using UnityEngine;

[Serializable]
public class UnlockableHero {
    public HeroDataRework Hero;
    public ZoneId ZoneTarget;
    public int AchievementIndex;
    public bool IsThirdHero = true;
}
