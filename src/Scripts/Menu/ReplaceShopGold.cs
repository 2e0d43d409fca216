/*
 * Sets shop gold to _value, 999 by default, only when the CreativeMode pref equals 1.
 */
using UnityEngine;

public class ReplaceShopGold : MonoBehaviour
{
    public void SetCreativeMode(int _value = 999)
    {
        if (PlayerPrefs.GetInt("CreativeMode", 0) == 1)
        {
            ShopData.Instance.Gold = _value;
        }
    }
}
