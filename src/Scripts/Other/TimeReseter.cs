/*
 * Start and Update are both empty, so the component has no effect at runtime.
 */
using UnityEngine;

public class TimeReseter : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
