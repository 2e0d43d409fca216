/*
 * Swaps the data of a dragged cell and its drop target, so dropping on an empty cell moves the
 * data and empties the source.
 */
using UnityEngine;

public class ShopBaseCellOwner : MonoBehaviour
{
    public virtual void MakeTrade(ShopBaseCell myCell, ShopBaseCell targetCell)
    {
        var targetShopData = targetCell.ShopData;
        var incomingShopData = myCell.ShopData;

        // The target is set first, so its OnCellChanged fires before the source's.
        targetCell.SetData(incomingShopData);
        myCell.SetData(targetShopData);

        // play sound to signalize trade
        AudioMenuOpener.Play(Data.SoundType.OnTrade);
    }
}
