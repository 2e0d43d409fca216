/*
 * Item cell that trades only with other item cells, shows the item's name as a tooltip, and can be
 * locked so it neither gives nor takes items.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShopItemCell : ShopBaseCell
{
    public override void OnDrop(PointerEventData eventData)
    {
        // Unlike in the base cell, a refused drop here plays no sound.
        if (!CanReceive)
            return;

        var incoming = eventData.pointerDrag.GetComponent<ShopItemCell>();

        if (incoming)
        {
            incoming.CellOwner.MakeTrade(incoming, this);
        }
        else
        {
            AudioMenuOpener.Play(Data.SoundType.OnError);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (ShopData == null) return;

        AudioMenuOpener.Play(Data.SoundType.OnMouseOver);
        // ShopData must hold ItemData here; its DataText text becomes the tooltip's third
        // argument.
        string name = ((ItemData)ShopData).DataText.text;
        TooltipManager.Instance.SetUp("", "", name, "");
    }

    public void LockUp()
    {
        CanReceive = false;
        CanTransfer = false;
    }
}
