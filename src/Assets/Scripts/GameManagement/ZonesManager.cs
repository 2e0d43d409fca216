/*
 * Persistent singleton holding progress for each zone asset in its zones list. ZonesData runs
 * parallel, with entry i holding the status of zones[i], so lookups find an asset's index and read
 * or write that entry. On start it loads saved entries, pads missing ones, then applies completed
 * achievements. It also tracks the current zone, notifies listeners when it changes and saves it
 * under the key "zones".
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class ZonesManager : MonoBehaviour, IWickedSaveable
{
    [SerializeField]
    private List<ZoneData> zones;
    public List<Zone> ZonesData = new List<Zone>();
    [FormerlySerializedAs("lastZone")]
    public ZoneData LastZone;
    public ZoneData EventZone;
    public ZoneData CurrentZone;
    public Action OnCurrentZoneChange;
    private ZoneData loadedZone;

    public static ZonesManager Instance;


    private void Awake()
    {
        // A second copy destroys its whole GameObject, so only the first instance carries over
        // between scene loads.
        if (Instance && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    private IEnumerator Start()
    {
        yield return null;
        yield return null;

        LoadAndRegister();

        // Pads ZonesData to one entry per asset. With no save, zone 0 starts Unlocked and the rest
        // Locked. With two saved entries and four assets, entries 2 and 3 are added as Locked.
        for (int i = ZonesData.Count; i < zones.Count; i++)
        {
            ZonesData.Add(new Zone(i == 0 ? ZoneStates.Unlocked : ZoneStates.Locked));
        }

        yield return null;
        UnlockThroughAchievement();
    }

    #region Zone Fetching
    /// <summary>
    /// Marks the zone Beaten, then unlocks each zone in its LockedZones list; an asset missing from
    /// zones is logged and nothing changes.
    /// </summary>
    public void CompleteZone(ZoneData beatenZone)
    {
        int zoneIndex = zones.FindIndex(a => a == beatenZone);

        if (zoneIndex == -1)
        {
            print("Error, zone not found to complete");
            return;
        }

        ZonesData[zoneIndex].Status = ZoneStates.Beaten;
        foreach (ZoneData zone in zones[zoneIndex].LockedZones)
        {
            UnlockZone(zone);
        }

    }

    public ZoneStates GetZoneStatus(ZoneData zone)
    {
        int zoneIndex = zones.FindIndex(a => a == zone);

        if (zoneIndex == -1)
        {
            print("Error, zone not found to complete");
            return ZoneStates.Locked;
        }

        return ZonesData[zoneIndex].Status;
    }

    public ZoneStates GetZoneStatus(ZoneId zoneId)
    {
        int zoneIndex = zones.FindIndex(a => a.zoneId == zoneId);

        if (zoneIndex == -1)
        {
            print("Error, zone not found to complete");
            return ZoneStates.Locked;
        }
        return ZonesData[zoneIndex].Status;
    }

    private void UnlockZone(ZoneData unlockedZone)
    {
        int zoneIndex = zones.FindIndex(a => a == unlockedZone);
        if (zoneIndex == -1)
        {
            print("Error, zone not found to unlock");
            return;
        }

        // Only Locked zones change, so this never downgrades a Beaten zone, and the unlock
        // animation flag is set only on a real change.
        if(ZonesData[zoneIndex].Status != ZoneStates.Locked)
        {
            return;
        }
        ZonesData[zoneIndex].Status = ZoneStates.Unlocked;
        ProgressManager.Instance.playUnlockAnimation = true;

    }

    public void UnlockThroughAchievement()
    {
        List<string> zoneIds = new List<string>();
        zoneIds.Add("achievement_047");
        zoneIds.Add("achievement_048");
        zoneIds.Add("achievement_049");
        zoneIds.Add("achievement_066");

        // Each listed achievement, once completed, completes the zone at a fixed index, which also
        // unlocks that zone's follow-on zones.
        foreach(var id in zoneIds)
        {
            var achiv = AchievementManager.Instance.AchievementsDataList.Where(a => a.Id == id).First();
            if(achiv && achiv.Completed)
            {
                switch (id)
                {
                    case "achievement_047":
                        CompleteZone(zones[0]);
                        break;
                    case "achievement_048":
                        CompleteZone(zones[1]);
                        break;
                    case "achievement_049":
                        CompleteZone(zones[2]);
                        break;
                    case "achievement_066":
                        CompleteZone(zones[3]);
                        break;
                    default:
                        break;
                }
            }
        }
        
    }
    #endregion

    /// <summary>
    /// Mirrors the zone id into MapGlobalInfo and the foreground, then fires OnCurrentZoneChange;
    /// newZoneData must not be null, since its zoneId is read.
    /// </summary>
    public void SetCurrentZone(ZoneData newZoneData)
    {
        CurrentZone = newZoneData;
        MapGlobalInfo.zone = CurrentZone.zoneId;
        SetForegroundZone.Instance?.SetForeground(CurrentZone.zoneId);
        OnCurrentZoneChange?.Invoke();
    }


    public void SetLoopZone(ZoneId nextZone)
    {
        // An id with no matching asset falls back to the first zone.
        var zone = zones.Find(x => x.zoneId == nextZone);
        if( zone == null)
        {
            zone = zones[0];
        }
        SetCurrentZone(zone);
    }

    #region Saving and Loading
    public string GetKey()
    {
        return "zones";
    }

    public void LoadAndRegister()
    {
        WickedSaveManager.Instance.RegisterSaveable(this);
        ZonesData = new List<Zone>();
        JObject data = new JObject();

        if (WickedSaveManager.Instance.Data.TryGetValue(GetKey(), out JToken dataToken))
        {
            // If the stored token is not an object, the cast throws, and the token is then read as
            // a bare array of zone entries with CurrentZone set to 1.
            try
            {
                data = (JObject)dataToken;
            }
            catch
            {
                data = new JObject
                {
                    { "ZonesData", (JArray)dataToken },
                    { "CurrentZone", 1 }
                };
            }
        }

        // With no saved data, ZonesData stays empty, so Start creates every entry fresh.
        if (data.Count == 0)
        {
            return;
        }

        if (data.TryGetValue("ZonesData", out JToken zonesDataToken))
        {
            ZonesData = zonesDataToken.ToObject<List<Zone>>();
        }

        if (data.TryGetValue("CurrentZone", out JToken currentZoneToken))
        {
            ZoneId loadedZoneId = currentZoneToken.ToObject<ZoneId>();
            ZoneData currentZone = zones.Where(x => x.zoneId == loadedZoneId).FirstOrDefault();

            SetCurrentZone(currentZone);
            // The zone read here is kept as the zone ResetLoadedZone returns to.
            loadedZone = currentZone;
        }
    }

    public JObject GetSavableData()
    {
        JArray dataToUpload = new JArray();
        foreach (var zoneData in ZonesData)
        {
            dataToUpload.Add(JToken.FromObject(zoneData));
        }

        JObject dataToUse = new JObject
        {
            { "ZonesData", dataToUpload },
            { "CurrentZone", JToken.FromObject(CurrentZone ? (object)CurrentZone.zoneId : 1) }
        };

        // Saving also makes the current zone the one ResetLoadedZone returns to.
        loadedZone = this.CurrentZone;

        return dataToUse;
    }

    public void ResetLoadedZone()
    {
        if (loadedZone) { SetCurrentZone(loadedZone); }
    }
    #endregion

    #region Cheat
    /// <summary>
    /// LockAll keeps zone 0 Unlocked so that one zone stays open; UnlockAll marks every zone
    /// Beaten, not just Unlocked.
    /// </summary>
    public void LockAll()
    {
        ZonesData.ForEach(x => x.Status = ZoneStates.Locked);
        ZonesData[0].Status = ZoneStates.Unlocked;
    }

    public void UnlockAll()
    {
        ZonesData.ForEach(x => x.Status = ZoneStates.Beaten);
    }

    #endregion

}
