/*
 * Registers its object with InputManager as a fallback focus target and selects it after a frame
 * delay when enabled. With delayInsert, registration waits until that delayed selection runs.
 * OnDisable stops a pending delay and unregisters.
 */
using UnityEngine;

public class FirstSelect : MonoBehaviour
{
    [SerializeField] private bool delayInsert;

    [SerializeField] private int frames = 1;

    private Coroutine coroutine;

    private void OnEnable()
    {
        if (!delayInsert)
        {
            InputManager.AddFirstSelection(this);
        }

        coroutine = StartCoroutine(WickedExtensions.Wait1Frame(() =>
        {
            InputManager.SelectObject(this.gameObject);
            if (delayInsert)
            {
                InputManager.AddFirstSelection(this);
            }
        }, frames));
    }

    private void OnDisable()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        InputManager.RemoveFirstSelection(this);

    }

}
