using UnityEngine;

public class XmasEventSetter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Only a missing key is set, so an explicit 0 stays.
        if(PlayerPrefs.GetInt("XmasEvent", -1) == -1){
            PlayerPrefs.SetInt("XmasEvent", 1);
        }
    }

}
