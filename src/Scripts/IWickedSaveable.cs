/*
 * Saveable contract: a key naming the entry and the JSON object stored under it.
 */
using Newtonsoft.Json.Linq;

public interface IWickedSaveable
{
    string GetKey();
    JObject GetSavableData();
}
