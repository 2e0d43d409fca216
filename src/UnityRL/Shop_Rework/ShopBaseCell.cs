/*
 * Base drag-and-drop cell for the shop UI, holding one untyped data object and routing Unity
 * pointer and drag events. A drag starts only from a filled cell that allows transfer, and
 * pointer-down passes the data to DraggerContainer. A drop on a receiving cell asks the source
 * cell's owner to trade the two cells' data. Pointer-up and pointer-exit close the tooltip, and
 * the end of a drag closes the dragger.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShopBaseCell : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public bool IsDragging;
    public ShopBaseCellOwner CellOwner;
    public System.Action<ShopBaseCell> OnCellChanged;

    public System.Action OnEventBeginDrag;
    public System.Action OnEventEndDrag;

    /// <summary>
    /// The cell's payload; null means empty. Subclasses cast it to their own data type.
    /// </summary>
    public object ShopData;
    public int CellIndex;
    public bool CanTransfer;
    public bool CanReceive;


    public void OnBeginDrag(PointerEventData eventData)
    {
        // Clearing pointerDrag cancels the drag, so Unity sends no further drag or drop events for
        // it.
        if (!CanTransfer || ShopData == null)
        {
            eventData.pointerDrag = null;
            IsDragging = false;
            return;
        }

        IsDragging = true;
    }

    public void OnDrag(PointerEventData eventData) { }

    public virtual void OnDrop(PointerEventData eventData)
    {
        if (!CanReceive)
        {
            AudioMenuOpener.Play(Data.SoundType.OnError);
            return;
        }

        // The trade is run by the source cell's owner, so the source's MakeTrade override decides
        // how the swap works. Drags from objects that are not shop cells play the error sound.
        var incoming = eventData.pointerDrag.GetComponent<ShopBaseCell>();

        if (incoming)
        {
            incoming.CellOwner.MakeTrade(incoming, this);
        }
        else
        {
            AudioMenuOpener.Play(Data.SoundType.OnError);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        IsDragging = false;
        DraggerContainer.Instance.End();
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (ShopData == null || eventData.dragging)
            return;

        AudioMenuOpener.Play(Data.SoundType.OnMouseOver);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void SetData(object newData)
    {
        ShopData = newData;

        // Fires OnCellChanged so listeners can write the new data back; ClearCell does not fire
        // it.
        OnCellChanged?.Invoke(this);
    }

    public void ClearCell()
    {
        ShopData = null;
    }

    public void SetUp(ShopBaseCellOwner owner)
    {
        CellOwner = owner;
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (ShopData == null || !CanTransfer)
            return;

        DraggerContainer.Instance.SetUpContex(ShopData);
        TooltipManager.Instance.End();

        OnEventBeginDrag?.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
        DraggerContainer.Instance.End();

        // OnEventEndDrag fires only when the cell holds data, just as OnPointerDown fires
        // OnEventBeginDrag only for a filled cell.
        if (ShopData != null)
            OnEventEndDrag?.Invoke();
    }
}
