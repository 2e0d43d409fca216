/*
 * Base for shopkeepers that accept shop objects; GetParent requires a parent transform.
 */
using UnityEngine;

public abstract class ShopkeeperBase : MonoBehaviour
{
    public abstract bool ReceiveShopObject(GameObject receivingObject);

    public GameObject GetParent()
    {
        return transform.parent.gameObject;
    }
}
