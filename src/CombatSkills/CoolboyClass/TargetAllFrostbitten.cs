/*
 * A component with empty Start and Update methods; attaching it changes no behaviour.
 */
using UnityEngine;

public class TargetAllFrostbitten : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
