using UnityEngine;

public class XmasButtonHide : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Visible only on the layer just before the boss, where LevelIndicator shows the Boss
        // label.
        if(MapGlobalInfo.actualLayer != MapGlobalInfo.maxLayer-1){
            gameObject.SetActive(false);
        }
    }
}
