/*
 * Asset describing one zone: its display text and banner, its enemy and hero lists, and a stage
 * asset for each stage range plus the elite, boss and event stages.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Zone", menuName = "King/Zone")]
public class ZoneData : ScriptableObject
{
    public string Name;
    public ZoneId zoneId;
    public Sprite Banner;
    public List<EnemyKeyPair> EnemySheet;
    public List<HeroDataRework> Heroes;
    /// <summary>
    /// Zones that ZonesManager.CompleteZone unlocks when this zone is beaten; ones already Unlocked
    /// or Beaten keep their status.
    /// </summary>
    public List<ZoneData> LockedZones;
    public StageData Stage1;
    public StageData Stage2;
    public StageData Stage3_4;
    public StageData Stage5_6;
    public StageData Stage7_8;
    public StageData Stage9_14;
    public StageData Stage15_20;
    public StageData StageElite;
    public StageData StageElite2;
    public StageData StageElite3;
    public StageData StageBoss;
    public StageData StageEvent;
    public StageData StageEvent2;

    [TextArea(1,20)]
    public string Description;
    [TextArea(1,20)]
    public string Flavor;

    public string CombatSceneName = "Combat";
}
