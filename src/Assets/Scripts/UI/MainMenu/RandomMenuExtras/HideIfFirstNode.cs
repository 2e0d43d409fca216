/*
 * Deactivates its object at Start when MapGlobalInfo.actualLayer is 0.
 */
using UnityEngine;

public class HideIfFirstNode : MonoBehaviour
{
    private void Start()
    {
        if(MapGlobalInfo.actualLayer == 0)
            gameObject.SetActive(false);
    }
}
