/*
 * Deactivates its object at Start while MapGlobalInfo.actualLayer is below level.
 */
using UnityEngine;

public class HideBeforeNodeX : MonoBehaviour
{
    [SerializeField] private int level;

    private void Start()
    {
        if(MapGlobalInfo.actualLayer < level)
            gameObject.SetActive(false);
    }
}
