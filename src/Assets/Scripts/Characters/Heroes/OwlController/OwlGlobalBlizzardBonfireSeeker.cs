/*
 * Moves this object to the lit bonfire's position when it starts.
 */
using UnityEngine;

public class OwlGlobalBlizzardBonfireSeeker : MonoBehaviour
{
    private void Start()
    {
        var bonfire = BonfireManager.Instance?.GetLitBonfire();

        transform.position = bonfire.transform.position;
    }
}
