/*
 * Keeps the target active only while mouse use equals reverse: with reverse false it shows for
 * controller input, with reverse true for mouse.
 */
using UnityEngine;

public class EnableIfController : MonoBehaviour
{
    [SerializeField] GameObject enableObject;
    [SerializeField] bool reverse;
    void Start()
    {
        enableObject.SetActive(InputManager.IsMouseActive == reverse);
    }

    void Update()
    {
        enableObject.SetActive(InputManager.IsMouseActive == reverse);
    }
}
