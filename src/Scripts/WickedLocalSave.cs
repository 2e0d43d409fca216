/*
 * Stores game state as indented JSON files in a Saves folder under the persistent data path, with
 * each file named by a timestamp. Load reads the newest file that parses. Load and Save both prune
 * the folder so that only the three newest files remain. When no file parses as JSON, Load runs a
 * one-time migration: older binary-formatted saves are backed up into a LegacySaves folder and
 * deserialized through a binder that restricts which types it resolves. The result is converted to
 * a JObject and written out as a new JSON save. The existence of the LegacySaves folder marks the
 * migration as already attempted.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

public class WickedLocalSave
{

    private const string savesFolder = "Saves";
    private const string legacyFolder = "LegacySaves";
    private const string legacyFileName = "campaign1.bin";

    /// <summary>
    /// Resolves each type named in a binary stream. For any type that cannot be resolved or is
    /// outside the allowed set, it throws SerializationException, which makes Deserialize fail and
    /// lands in the callers' catch blocks.
    /// </summary>
    internal sealed class LegacySaveBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Unexpected type in save file: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Accepts arrays by their element type and generic types by their definition and every
        /// type argument, recursively. For example, Dictionary&lt;string,int&gt;[] passes: the
        /// array leads to Dictionary&lt;,&gt;, and its arguments are string and the primitive int.
        /// </summary>
        private static bool IsAllowed(System.Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                System.Type def = type.GetGenericTypeDefinition();
                bool knownDefinition = def == typeof(Dictionary<,>) || def == typeof(List<>) || def == typeof(KeyValuePair<,>) || def == typeof(HashSet<>)
                    || (def.Namespace == "System.Collections.Generic" && def.Name.Contains("EqualityComparer"))
                    || def.Assembly == typeof(WickedLocalSave).Assembly;
                return knownDefinition && type.GetGenericArguments().All(IsAllowed);
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(System.DateTime) || type == typeof(object)
                || type.Assembly == typeof(WickedLocalSave).Assembly
                || (type.Namespace == "System.Collections.Generic" && type.Name.Contains("EqualityComparer"));
        }
    }

    private string GetDirectory()
    {
        return Path.Combine(Application.persistentDataPath, savesFolder);
    }

    private string GetLegacyDirectory()
    {
        return Path.Combine(Application.persistentDataPath, legacyFolder);
    }

    /// <summary>
    /// The timestamp is expected to be fixed-width digits, as produced in LegacyJSONConvert, so
    /// sorting names in descending order puts the newest save first.
    /// </summary>
    private string NewFileName(string timestamp)
    {
        return "Save_1_" + timestamp + ".king";
    }
    public JObject Load()
    {
        DirectoryInfo directory = new DirectoryInfo(GetDirectory());
        if (!directory.Exists)
        {
            return null;
        }
        // Files are taken newest first, and the loop stops at the first one that parses, so a
        // corrupt newest save falls back to the next one.
        List<FileInfo> files = directory.GetFiles("Save_1_" + "*" + ".king").OrderByDescending(fileInfo => fileInfo.Name).ToList();
        JObject data = null;
        foreach (FileInfo file in files)
        {
            try
            {
                data = JObject.Parse(File.ReadAllText(file.FullName));
                break;
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
        // Pruning happens before any migration, so LegacyJSONConvert sees at most three files.
        CleanUp();
        // Reached when no file parses, including when every file is a binary-formatted save from
        // the older format.
        if (data == null)
        {
            data = LegacyJSONConvert();
        }
        return data;
    }

    public void Save(JObject saveData,string timestamp)
    {
        DirectoryInfo directory = new DirectoryInfo(GetDirectory());
        if (!directory.Exists)
        {
            directory.Create();
        }

        string json = JsonConvert.SerializeObject(saveData,
        Newtonsoft.Json.Formatting.Indented,
        new JsonSerializerSettings { Culture = CultureInfo.InvariantCulture });
        string path = Path.Combine(GetDirectory(), NewFileName(timestamp));
        try {
            // A failed write is only logged, so the caller gets no signal and CleanUp still runs.
            // Passing a timestamp that was already used overwrites that file.
            File.WriteAllText(path, json);
        } catch (System.Exception e) {
            Debug.LogError(e.ToString());
        }
        CleanUp();
    }

    // funciona como API para 'baixar' o arquivo do player em caso de bug do save
    public void SaveDebug(string saveJSON)
    {
        DirectoryInfo directory = new DirectoryInfo(GetDirectory());
        if (!directory.Exists)
        {
            directory.Create();
        }

        // Writes the string in binary-formatted form to SaveJSON.txt at the root of the persistent
        // data path, and FileMode.Create replaces any earlier copy. The finally block closes the
        // stream on every path.
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, "SaveJSON.txt"), FileMode.Create);
        try {
            formatter.Serialize(stream, saveJSON);
            return;
        } catch (System.Exception e) {
            Debug.LogError(e.ToString());
            return;
        } finally {
            stream.Close();
        }
    }

    private void CleanUp()
    {
        List<FileInfo> files = new DirectoryInfo(GetDirectory()).GetFiles("Save_1_" + "*" + ".king").OrderByDescending(fileInfo => fileInfo.Name).ToList();
        // Starting at index 3 keeps the three newest names, so with five files only indices 3 and
        // 4 are deleted.
        for (int i = 3; i < files.Count; i++)
        {
            File.Delete(files[i].FullName);
        }
    }

    /// <summary>
    /// Reads the oldest format, a single CampaignSaveData stored in campaign1.bin inside the Saves
    /// folder. It rebuilds that data into the same keyed dictionary shape that the binary .king
    /// saves hold.
    /// </summary>
    private Dictionary<string, object> LegacyInit()
    {
        Debug.Log("Legacy Init (The really old)");
        if (!File.Exists(Path.Combine(GetDirectory(), legacyFileName)))
        {
            return null;
        }
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Binder = new LegacySaveBinder();
        FileStream stream = new FileStream(Path.Combine(GetDirectory(), legacyFileName), FileMode.Open);
        try {
            CampaignSaveData data = (CampaignSaveData)formatter.Deserialize(stream);
            stream.Close();

            Dictionary<string, int> ach = new Dictionary<string, int>();
            foreach (KeyValuePair<string, int> pair in data.AchievementProgress)
            {
                // Strips the 12-character prefix, so "Achievement_Boss" becomes "Boss". If
                // "Achievement_Boss" and "Boss" both exist, Add throws, the catch logs the error,
                // and the method returns null.
                string key = pair.Key.StartsWith("Achievement_")?pair.Key.Substring(12):pair.Key;
                ach.Add(key, pair.Value);
            }
            // The timestamp entry is removed and replaced with the current time in
            // LegacyJSONConvert.
            Dictionary<string, object> result = new Dictionary<string, object> {
                [WickedSaveManager.timestampKey] = "0",
                [AchievementManager.Instance.GetKey()] = new Dictionary<string, object>() {
                    ["AchievementProgress"] = ach,
                    ["savedKaijuCombinations"] = new JArray(),
                    ["savedOnlyClericRun"] = false,
                },
                [ZonesManager.Instance.GetKey()] = new Dictionary<string, object>() {
                    ["ZonesData"] = data.Zones,
                    ["CurrentZone"] = 1,
                }
            };
            
            Debug.Log("Legacy Worked (The really old)");
            return result;
        } catch (System.Exception e) {
            Debug.LogError(e.ToString());
            stream.Close();
        }
        return null;
    }

    private JObject LegacyJSONConvert()
    {
        Debug.Log("LegacyJSONConvert");
        DirectoryInfo legacyDirectory = new DirectoryInfo(GetLegacyDirectory());
        // This folder exists after any earlier attempt, so every later call returns null, even if
        // that attempt produced nothing.
        if (legacyDirectory.Exists)
        {
            Debug.Log("Legacy Already Saved");
            return null;
        }
        DirectoryInfo directory = new DirectoryInfo(GetDirectory());
        if (!directory.Exists)
        {
            return null;
        }

        List<FileInfo> files = directory.GetFiles("Save_1_" + "*" + ".king").OrderByDescending(fileInfo => fileInfo.Name).ToList();
        // Every remaining file is copied before anything is read, so the originals survive even if
        // the newly written save later prunes them.
        legacyDirectory.Create();
        foreach (FileInfo file in files)
        {
            File.Copy(file.FullName, Path.Combine(legacyDirectory.FullName, file.Name));
        }

        Dictionary<string, object> data = null;
        foreach (FileInfo file in files)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new LegacySaveBinder();
            FileStream stream = new FileStream(file.FullName, FileMode.Open);
            try {
                // Each file is tried as a serialized Dictionary<string, object>, and the first one
                // that deserializes is used.
                data = (Dictionary<string, object>)formatter.Deserialize(stream);
                stream.Close();
                break;
            } catch (System.Exception e) {
                Debug.LogError(e.ToString());
                stream.Close();
            }
        }
        if (data == null)
        {
            data = LegacyInit();
        }
        if (data == null)
        {
            return null;
        }
        JObject saveData = new JObject();
        foreach (var item in data)
        {
            // JToken.FromObject turns nested dictionaries, lists and arrays into JSON objects and
            // arrays.
            saveData.Add(item.Key, JToken.FromObject(item.Value));
        }
        // An empty dictionary yields null, but LegacySaves has already been created, so the
        // migration is not retried.
        if (saveData.Count <= 0)
        {
            return null;
        }

        // Fixed-width digits keep name order equal to time order, so this file becomes the newest
        // one and is what Load parses first next time.
        string timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmssffff");

        // The key is removed first because JObject.Add throws when the key already exists.
        saveData.Remove(WickedSaveManager.timestampKey);
        saveData.Add(WickedSaveManager.timestampKey, timestamp);
        // Save also runs CleanUp, which can delete the oldest binary files, while their copies
        // remain in LegacySaves.
        Save(saveData,timestamp);

        return saveData;
    }
}
