/*
 * On start, temporarily switches off each registered bonfire within the given distance of this
 * object; nothing happens when no bonfire manager exists.
 */
using UnityEngine;

public class BonfireTurnerOffer : MonoBehaviour
{
    [SerializeField]
    private float distance = 2f;

    private void Start()
    {
        if (!BonfireManager.Instance)
        {
            return;
        }
        foreach (BonfireBehaviour item in BonfireManager.Instance.Bonfires)
        {
            if (Vector2.Distance(transform.position, item.transform.position) <= distance)
            {
                item.TempOff();
            }
        }
    }
}
