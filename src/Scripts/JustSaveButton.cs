/*
 * Marks the shop for refresh if the map is completed, or for shop save otherwise, invokes
 * OnQuitToMenu, then writes all save data.
 */
using UnityEngine;
using BRAVETOR.Levels;

public class JustSaveButton : MonoBehaviour
{
    public static System.Action OnQuitToMenu;
    public void Save()
    {
      if (MapProgress.Instance.Completed)
      {
        ShopData.Instance.CanRefreshShop = true;
      }
      else
      {
        ShopData.Instance.ShopSave = true;
      }
      OnQuitToMenu?.Invoke();
      WickedSaveManager.Instance.SaveAll();
    }
}
