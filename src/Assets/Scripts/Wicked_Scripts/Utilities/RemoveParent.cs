/*
 * Detaches its object to the scene root as soon as it wakes.
 */
using UnityEngine;

public class RemoveParent : MonoBehaviour
{
    private void Awake()
    {
        transform.SetParent(null);
    }
}
