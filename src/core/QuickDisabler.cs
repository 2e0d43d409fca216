/*
 * Each time this component is enabled, sets the target object's active state to state, which
 * starts true.
 */
using UnityEngine;

public class QuickDisabler : MonoBehaviour
{
    [SerializeField] private GameObject toEnable;

    private bool state = true;

    private void OnEnable()
    {
        toEnable.SetActive(state);
    }
}
