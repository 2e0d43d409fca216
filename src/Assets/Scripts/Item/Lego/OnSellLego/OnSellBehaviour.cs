/*
 * Base for components that run a Sell action with the given ItemData. Each subclass defines what
 * happens.
 */
using UnityEngine;

public abstract class OnSellBehaviour : MonoBehaviour
{
    public abstract void Sell(ItemData itemData);
}
