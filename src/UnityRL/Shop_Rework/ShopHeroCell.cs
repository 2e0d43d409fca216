/*
 * Hero cell that, besides swapping heroes, accepts dropped tokens and item cells and offers a
 * shift right-click sell, each passed on through its callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShopHeroCell : ShopBaseCell
{
    public System.Action<ShopItemCell> OnReceiveItem;
    public System.Action<SynergyData, int> OnReceiveToken;
    public System.Action<ShopHeroCell> OnForcedSell;

    public override void OnDrop(PointerEventData eventData)
    {
        // Tokens and items are checked before CanReceive, so a cell that refuses hero swaps still
        // reports them through OnReceiveToken and OnReceiveItem.
        var tokenItem = eventData.pointerDrag.GetComponent<ShopTokenDisplay>();
        if (tokenItem)
        {
            OnReceiveToken?.Invoke(tokenItem.Data, tokenItem.GetCount());
            return;
        }

        var incomingItem = eventData.pointerDrag.GetComponent<ShopItemCell>();
        if (incomingItem)
        {
            OnReceiveItem?.Invoke(incomingItem);
            return;
        }

        if (!CanReceive)
        {
            AudioMenuOpener.Play(Data.SoundType.OnError);
            return;
        }

        // Hero swaps come only from other hero cells; anything else plays the error sound.
        var incoming = eventData.pointerDrag.GetComponent<ShopHeroCell>();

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
        if (ShopData == null || eventData.dragging) return;

        AudioMenuOpener.Play(Data.SoundType.OnMouseOver);

        // Casts its data to HeroDataRework, so only hero data may be stored in this cell.
        TooltipManager.Instance.SetHeroRework((HeroDataRework)ShopData);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // A right-click with Shift held raises OnForcedSell and skips the drag setup; other
        // presses fall through to the base handler.
        if (Input.GetMouseButtonDown(1))
        {
            if(InputManager.PlayerControls.ShopActions.Shift.IsPressed())
            {
                OnForcedSell?.Invoke(this);
                return;
            }
           
        }

        base.OnPointerDown(eventData);
    }
}
