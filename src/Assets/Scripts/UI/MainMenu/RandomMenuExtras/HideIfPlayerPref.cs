/*
 * Deactivates its object at Start when the PlayerPrefs key equals stateTarget. A value of 1 reads
 * as true; a missing key or any other value reads as false.
 */
using UnityEngine;

public class HideIfPlayerPref : MonoBehaviour
{
    [SerializeField] private bool stateTarget;
    [SerializeField] private string keyTarget;

    private void Start()
    {
        if ((PlayerPrefs.GetInt(keyTarget, 0) == 1) == stateTarget)
            gameObject.SetActive(false);
    }
}
