/*
 * Stores the game version in save data and tells whether the loaded save came from the same
 * version. The static Instance is set in Start, so it is null before then, and loading runs two
 * frames later.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
public class SaveVersion : MonoBehaviour, IWickedSaveable
{
    private string saveVersionString;
    public static SaveVersion Instance;

    private System.Collections.IEnumerator Start()
    {
        Instance = this;

        yield return null;
        yield return null;

        LoadAndRegister();
    }
    /// <summary>
    /// Returns false until a version is loaded or saved, since the field starts null.
    /// </summary>
    public bool IsCompatibleVersion(){
        return saveVersionString == PrepString(Application.version);
    }
    public string GetKey()
    {
        return "SaveVersion";
    }
    /// <summary>
    /// Keeps strings containing "x" whole; otherwise keeps the part before the first hyphen, so
    /// "a-b-c" becomes "a".
    /// </summary>
    private string PrepString(string text)
    {
        if(text.Contains("x"))
        {
            return text;
        }
        return text.Split("-",System.StringSplitOptions.None)[0];
    }
    public JObject GetSavableData()
    {
        JObject data = new JObject();
        // Updating the field here makes IsCompatibleVersion return true after any save.
        saveVersionString = PrepString(Application.version);
        data.Add("SaveVersionString",saveVersionString);
        return data;
    }

    public void LoadAndRegister()
    {
        WickedSaveManager.Instance.RegisterSaveable(this);

        JObject data = new JObject();
        JToken token;
        if (WickedSaveManager.Instance.Data.TryGetValue(GetKey(), out token))
        {
            data = (JObject)token;
        }

        if (data.Count == 0)
        {
            return;
        }

        JToken jToken;
        if(data.TryGetValue("SaveVersionString",out jToken))
            saveVersionString = (string)jToken;
    }
}
