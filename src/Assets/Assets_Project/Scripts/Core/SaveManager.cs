/*
 * Keeps a single scene-persistent instance that holds the campaign save in memory and stores it as
 * a binary-serialized file in the app's persistent data folder. GetProgress loads on demand: while
 * nothing is cached it reads the file, or builds fresh data if the file is missing or unreadable,
 * then writes that data straight back. Later calls return the cached object. SaveProgress replaces
 * the cache and overwrites the file, and ForceSave rewrites whatever is cached.
 */
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using Steamworks;
using System.Collections.Generic;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance;
    private bool loadFailure = false;

    private const string savesFolder = "Saves"; // The name of the directory we're saving to
    private const string saveFileName = "campaign1.bin"; // Name of the file that contains the run

    private static string GetPath()
    {
        return Path.Combine(Application.persistentDataPath, savesFolder, saveFileName);
    }
    
    private static string GetDirectoryPath()
    {
        return Path.GetDirectoryName(GetPath());
    }

    private static string GetDirectory()
    {
        return Path.Combine(Application.persistentDataPath, savesFolder);
    }

    private CampaignSaveData currentData { get; set; }
    
    /// <summary>
    /// An instance created by a later scene load finds the surviving one and removes its own
    /// GameObject, so only the first stays across scenes.
    /// </summary>
    private void Awake()
    {
        //There can be only one SAVE
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    private string NewFileName()
    {
        // The timestamp runs to ten-thousandths of a second, so calls made two seconds apart give
        // different names.
        return "Save_1_" + DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".king";
    }

    public IEnumerator Test()
    {
        print(NewFileName());
        yield return new WaitForSeconds(2f);
        print(NewFileName());
    }

    // Get the local saves/create a new file if they don't exist!
    public CampaignSaveData GetProgress()
    {
        if (currentData != null)
        {
            return currentData;
        }

        currentData = GetLocalOrNewData();
        // Saving right after loading puts fresh data on disk whenever the file was missing or
        // could not be read.
        ForceSave();
        return currentData;
    }

    // Serializes campaign save data
    public void SaveProgress(CampaignSaveData newData)
    {
        currentData = newData;
        // Creates the Saves folder if it is absent and does nothing if it already exists.
        Directory.CreateDirectory(GetDirectoryPath());
        BinaryFormatter serializer = new BinaryFormatter();
        // FileMode.Create truncates an existing file, so each save replaces the whole previous
        // contents.
        FileStream file = new FileStream(GetPath(), FileMode.Create);
        try
        {
            
            // Write to file.
            
            serializer.Serialize(file, newData);
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            // The error is logged and then rethrown so the caller sees the failure, and the
            // finally block still closes the stream.
            throw;
        }
        finally
        {
            file.Close();
        }
    }

    private static CampaignSaveData GetLocalOrNewData()
    {
        if (!File.Exists(GetPath()))
        {
            return new CampaignSaveData();
        }

        // We do have a save, let's deserialize it
        BinaryFormatter serializer = new BinaryFormatter();
        // The binder decides which types the stored type names resolve to while reading.
        serializer.Binder = new WickedLocalSave.LegacySaveBinder();
        FileStream file = new FileStream(GetPath(), FileMode.Open);
        try
        {
            // The as cast yields null rather than fresh data if the stored object is not
            // CampaignSaveData.
            return serializer.Deserialize(file) as CampaignSaveData;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            // Any read or format error falls back to empty data, which GetProgress then saves over
            // the old file.
            return new CampaignSaveData();
        }
        finally
        {
            file.Close();
        }
    }

    public void ForceSave()
    {
        SaveProgress(currentData);
    }
}

[Serializable]
internal class PleaseWork
{
    public string Aux1;
    public string Aux2;
}
