/*
 * Serializable save state for a campaign: shop flags, zone statuses, and achievement progress
 * counts keyed by string.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CampaignSaveData
{
    public ShopSaveData ShopSaveData = new ShopSaveData();
    public List<Zone> Zones = new List<Zone>();
    public Dictionary<string, int> AchievementProgress = new Dictionary<string, int>();
}

[Serializable]
public class Zone
{
    public ZoneStates Status;

    public Zone(ZoneStates status)
    {
        Status = status;
    }
}

[Serializable]
public class ShopSaveData
{
    public bool FirstShop;

    /// <summary>
    /// A fresh save starts with FirstShop set.
    /// </summary>
    public ShopSaveData()
    {
        FirstShop = true;
    }
}
