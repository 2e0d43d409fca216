/*
 * Persists the static JustKingRunVictory flag in the shared save data under the "FunStuff" key. It
 * loads two frames after Start and registers, so WickedSaveManager.SaveAll writes the flag back.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class FunStuffProgression : MonoBehaviour, IWickedSaveable
{
    public static bool JustKingRunVictory=false;
    private System.Collections.IEnumerator Start()
    {
        yield return null;
        yield return null;
        LoadAndRegister();
    }

    public string GetKey()
    {
        return "FunStuff";
    }

    /// <summary>
    /// Returns before registering when no save manager exists. A missing or empty section leaves
    /// the flag at its current value.
    /// </summary>
    public void LoadAndRegister()
    {
        if (!WickedSaveManager.Instance)
        {
            return;
        }

        WickedSaveManager.Instance.RegisterSaveable(this);

        JObject funStuffData = new JObject();
        JToken funStuffToken;
        if (WickedSaveManager.Instance.Data.TryGetValue(GetKey(), out funStuffToken))
        {
            // The cast throws if the stored value is not a JSON object.
            funStuffData = (JObject)funStuffToken;
        }

        if (funStuffData.Count == 0)
        {
            return;
        }
        JToken jToken;
        if(funStuffData.TryGetValue("JustKingRunVictory",out jToken))
            JustKingRunVictory = (bool)jToken;
    }

    public JObject GetSavableData()
    {
        JObject funStuffData = new JObject();
        funStuffData.Add("JustKingRunVictory", JustKingRunVictory);
        return funStuffData;
    }
}
