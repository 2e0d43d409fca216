/*
 * When this object is destroyed, every object in linkedObjects is destroyed too.
 */
using UnityEngine;

public class LinkDestruction : MonoBehaviour
{
    [SerializeField] private GameObject[] linkedObjects;

    private void OnDestroy()
    {
        foreach (var t in linkedObjects)
        {
            Destroy(t);
        }
    }
}
