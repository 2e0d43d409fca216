/*
 * Once per game version, writes the event flags that other components read at start. With no event
 * chosen, both the Halloween and Xmas flags are set to 0. Otherwise only the chosen event's key is
 * set to 1, and the other flag is left as stored.
 */
using UnityEngine;

public class EventSetter : MonoBehaviour
{
    [SerializeField] private EventOptions eventOption;
    private readonly string saveString = "EventSetVersion";

    void Start()
    {
        string gameVersion = Application.version.Split("-")[0];
        // The version is the text before the first hyphen, so "1.2-beta" stores "1.2". Once that
        // is saved, later starts on the same version leave the flags untouched.
        if (PlayerPrefs.GetString(saveString, "") == gameVersion) { return; }

        if (GetEventKey() == "")//normal game, no events
        {
            PlayerPrefs.SetInt("HalloweenEvent", 0);
            PlayerPrefs.SetInt("XmasEvent", 0);
        }
        else { PlayerPrefs.SetInt(GetEventKey(), 1); }

        PlayerPrefs.SetString(saveString, gameVersion);
    }

    private string GetEventKey()
    {
        return eventOption switch
        {
            EventOptions.Halloween => "HalloweenEvent",
            EventOptions.Xmas => "XmasEvent",
            _ => "",
        };
    }
}
