/*
 * Persistent singleton that gathers data from registered IWickedSaveable components into one
 * JObject with a timestamp. It writes that object locally and, unless the "SteamRestore" pref is
 * 0, to Steam cloud. At startup it loads whichever copy has the later timestamp into Data, for
 * saveables to read when they register.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

public class WickedSaveManager : MonoBehaviour
{
    private WickedLocalSave wickedLocalSave = new WickedLocalSave();
    private WickedCloudSave wickedCloudSave = new WickedCloudSave();
    public static string timestampKey = "timestamp";
    private List<IWickedSaveable> saveables = new List<IWickedSaveable>();
    public JObject Data;
    public static WickedSaveManager Instance;
    /// <summary>
    /// A second instance destroys its own GameObject, so only the first survives scene loads.
    /// </summary>
    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Loads one frame after Start, so saveables that wait two frames before reading Data find it
    /// filled.
    /// </summary>
    private System.Collections.IEnumerator Start()
    {
        yield return null;
        LoadAll();
    }
    /// <summary>
    /// Keys must be unique across saveables and differ from "timestamp", because JObject.Add throws
    /// on a duplicate.
    /// </summary>
    [ContextMenu("Force Save")]
    public void SaveAll()
    {

        string timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmssffff");
        JObject saveData = new JObject();
        saveData.Add(timestampKey, timestamp);
        foreach (IWickedSaveable saveable in saveables)
        {
            saveData.Add(saveable.GetKey(), saveable.GetSavableData());
        }
        wickedLocalSave.Save(saveData,timestamp);
        if (PlayerPrefs.GetInt("SteamRestore", 1) == 1)
        {
            wickedCloudSave.Save(saveData);
        }
      
    }

    /// <summary>
    /// A copy without a timestamp counts as missing. When both are present, cloud wins only when
    /// its timestamp sorts strictly later, and equal timestamps keep local. Fixed-width digit
    /// stamps make string order match time order.
    /// </summary>
    private void LoadAll()
    {
        JObject cloudData = PlayerPrefs.GetInt("SteamRestore", 1) == 0 ? null : wickedCloudSave.Load();
    
        JObject localData = wickedLocalSave.Load();

        bool cloudIsNull = cloudData == null || !cloudData.TryGetValue(timestampKey, out _);
        bool localIsNull = localData == null || !localData.TryGetValue(timestampKey, out _);

        if (cloudIsNull && localIsNull)
        {
            Data = new JObject();
        }
        else if (cloudIsNull)
        {
            Data = localData;
        }
        else if (localIsNull)
        {
            Data = cloudData;
        }
        else // tem os dois
        {
            string localDataString = (string)localData[timestampKey];
            string saveDataString = (string)cloudData[timestampKey];
            if (string.Compare(saveDataString, localDataString) > 0)
            {
                Data = cloudData;
            }
            else
            {
                Data = localData;
            }
        }
    }

    /// <summary>
    /// Registering the same object twice keeps one entry.
    /// </summary>
    public void RegisterSaveable(IWickedSaveable saveable)
    {
        if (!saveables.Contains(saveable))
        {
            saveables.Add(saveable);
        }
    }
}
