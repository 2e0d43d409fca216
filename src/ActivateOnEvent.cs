/*
 * Turns the assigned object on at start when the saved eventKey flag is 1, or, with reverse set,
 * when it is 0 or absent.
 */
using UnityEngine;

public class ActivateOnEvent : MonoBehaviour
{
    [SerializeField] private string eventKey = "XmasEvent";
    [SerializeField] private GameObject objectToActivate;
    [SerializeField] private bool reverse;

    void Start()
    {
        if (PlayerPrefs.GetInt(eventKey, 0) == (reverse ? 0 : 1))
        {
            objectToActivate.SetActive(true);
        }
    }
}
