/*
 * Each time it is enabled, deactivates its object if the assigned enabler reports heroBuyed; with
 * no enabler set, the object stays.
 */
using UnityEngine;

public class HideIfHeroBuyedFirstShop : MonoBehaviour
{
    [SerializeField] private ShopPlayButtonEnabler enabler;

    public void OnEnable()
    {
        if (enabler && enabler.heroBuyed)
        {
            gameObject.SetActive(false);
        }
    }
}
