/*
 * Keeps one copy of the save data in Steam Remote Storage under a fixed file name, as indented
 * JSON encoded to ASCII bytes. Every method does nothing, or returns null, when Steam isn't
 * initialized. WickedSaveManager calls Load and Save.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Globalization;
using System.Text;
using UnityEngine;
using Steamworks;
using System.Collections.Generic;
using Utils;

public class WickedCloudSave
{
    private const string fileName = "Save_1";
    /// <summary>
    /// Returns null when Steam isn't initialized, the file is missing, or reading or parsing
    /// throws. Otherwise the whole file is read by its reported size and parsed.
    /// </summary>
    public JObject Load()
    {
        if (!SteamManager.Initialized || !SteamRemoteStorage.FileExists(fileName))
        {
            return null;
        }

        try
        {
            int byteCount = SteamRemoteStorage.GetFileSize(fileName);
            byte[] data = new byte[byteCount];
            SteamRemoteStorage.FileRead(fileName, data, byteCount);
            return JObject.Parse(Encoding.ASCII.GetString(data));
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
        return null;
    }

    public void Save(JObject saveData)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        string json = JsonConvert.SerializeObject(saveData,
        Formatting.Indented,
        new JsonSerializerSettings { Culture = CultureInfo.InvariantCulture });
        byte[] dataToSave = Encoding.ASCII.GetBytes(json);
        // The old file is deleted before the new bytes are written.
        SteamRemoteStorage.FileDelete(fileName);
        bool b = SteamRemoteStorage.FileWrite(fileName, dataToSave, dataToSave.Length);
    }

    public void Delete()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        SteamRemoteStorage.FileDelete(fileName);
    }
    /// <summary>
    /// Writes the bytes from ConversionUtils.GetBytes of a one-entry dictionary to the same cloud
    /// file name, without deleting the old file first.
    /// </summary>
    public void SaveGarbo(){
        if (!SteamManager.Initialized)
        {
            return;
        }
        Dictionary<string, object> data = new Dictionary<string, object>() {
            ["hue hue"] = 123,
        };
        byte[] dataToSave =  ConversionUtils.GetBytes(data);
        bool b = SteamRemoteStorage.FileWrite(fileName, dataToSave, dataToSave.Length);
    }
}
