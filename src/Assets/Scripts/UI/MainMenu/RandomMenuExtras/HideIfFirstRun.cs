/*
 * Deactivates its object at Start when the bag has entries but its first slot is null, unless
 * forceToShow is set.
 */
using UnityEngine;

public class HideIfFirstRun : MonoBehaviour
{
    [SerializeField] private bool forceToShow;

    private void Start()
    {
        if (!BagData.Instance.BagItems.IsEmpty() && BagData.Instance.BagItems[0] == null && forceToShow == false)
            gameObject.SetActive(false);
    }
}
