/*
 * Editor context-menu checks of JSON file round-tripping. Save writes a small sample object (an
 * int, a string, an array and a nested object) to a timestamped file. Load reads back the newest
 * file that parses and logs three of its values. Both use the same folder, name prefix and
 * extension as WickedLocalSave, so these files are listed, loaded and pruned along with real
 * saves.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;


public class TestJSON : MonoBehaviour
{
    private const string savesFolder = "Saves";
    private const string savesFilePrefix = "Save_1_";
    private const string savesFileFormat = ".king";

    private string GetDirectory()
    {
        return Path.Combine(Application.persistentDataPath, savesFolder);
    }
    private string NewFileName(string timestamp)
    {
        return savesFilePrefix + timestamp + savesFileFormat;
    }
    [ContextMenu("Save")]
    public void SaveDebug()
    {
        DirectoryInfo directory = new DirectoryInfo(GetDirectory());
        if (!directory.Exists)
        {
            directory.Create();
        }

        JArray list = new JArray();
        list.Add(1);
        list.Add(2);
        list.Add(3);
        JObject dict = new JObject();
        dict.Add("dict_int", 123);
        dict.Add("dict_str", "abc");
        JObject data = new JObject();
        data.Add("int", 123);
        data.Add("str", "abc");
        data.Add("list", list);
        data.Add("dict", dict);

        // The fixed-width digits make file names sort by time, which Load relies on.
        string timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmssffff");

        // InvariantCulture keeps number formatting independent of the player's locale.
        string json = JsonConvert.SerializeObject(data,
            Newtonsoft.Json.Formatting.Indented,
            new JsonSerializerSettings { Culture = CultureInfo.InvariantCulture });
        string path = Path.Combine(GetDirectory(), NewFileName(timestamp));
        try {
            File.WriteAllText(path, json);
        } catch (System.Exception e) {
            Debug.LogError(e.ToString());
        }
        Debug.Log("End Save");
    }

    [ContextMenu("Load")]
    public void LoadDebug()
    {
        DirectoryInfo directory = new DirectoryInfo(GetDirectory());
        if (!directory.Exists)
        {
            return;
        }
        // Descending name order puts the newest timestamp first. A file that fails to parse is
        // logged and the next one is tried.
        List<FileInfo> files = directory.GetFiles(savesFilePrefix + "*" + savesFileFormat).OrderByDescending(fileInfo => fileInfo.Name).ToList();
        JObject data = null;
        foreach (FileInfo file in files)
        {
            Debug.Log(file.FullName);
            try {
                data = JObject.Parse(File.ReadAllText(file.FullName));
                break;
            } catch (System.Exception e) {
                Debug.LogError(e.ToString());
            }
        }
        // For the sample data these log 2, 123 and abc.
        Debug.Log(data["list"][1]);
        Debug.Log(data["dict"]["dict_int"]);
        Debug.Log(data["dict"]["dict_str"]);
    }
}
