/*
 * Drives one shop slot. Initialize stores the item and the ShopWindow and fills in cost, icon and
 * name, while SetSold clears data so the slot counts as empty. While the slot holds an item,
 * pressing starts the shop's drag visual with the item sprite and half-fades the icon, and
 * releasing or ending a drag restores the original colour. Hovering without a drag shows the item
 * tooltip and plays a hover sound.
 */
using System.Numerics;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemShopPrefab : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler,
    IEndDragHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler

{
    [SerializeField] private TMP_Text costText;
    [SerializeField] private Image icon;
    [SerializeField] private GameObject lockerObject;
    [SerializeField] private TMP_Text nameText;
    private Color startingColor;
    public ItemData data;
    private ShopWindow shop;

    private void Awake()
    {
        // The colour is captured before any fade so DeFade can restore it; Fade reuses it with
        // alpha set to 0.5.
        startingColor = icon.color;
    }

    //SELL
    public void SetSold()
    {
        // A fully transparent icon hides the sprite, and with data null the drag, hover and press
        // handlers skip their item logic.
        icon.color = new Color(0, 0, 0, 0);
        costText.text = "Sold!";
        nameText.text = "";
        data = null;
        LockSwitch(false);
    }

    public void Initialize(ItemData item, ShopWindow shop)
    {
        this.shop = shop;
        data = item;
        costText.text = $"{data.Cost}<sprite=0>";
        icon.sprite = data.Sprite;
        nameText.text = data.Name;
    }

    public void LockSwitch(bool state)
    {
        lockerObject.SetActive(state);
    }

    #region Draggable

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!data)
        {
            // Clearing pointerDrag cancels the drag for an empty slot, so no later drag or drop
            // events come from it.
            eventData.pointerDrag = null;
        }
    }
    public void OnDrag(PointerEventData eventData){}

    public void OnDrop(PointerEventData eventData){}

    public void OnEndDrag(PointerEventData eventData)
    {
        if (data) DeFade();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!data)
        {
            return;
        }
        
        shop.Dragger.SetUp(data.Sprite);
        TooltipManager.Instance.End();
        Fade();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (data && eventData.dragging == false)
        {
            TooltipManager.Instance.SetUpTooltipItem(data, data.name, "", data.DataText.text, data.FlavorText);
            AudioMenuOpener.Play(Data.SoundType.Hover_Item);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
	    shop.Dragger.End();
        if (data) DeFade();
    }

    private void Fade()
    {
        var c = startingColor;
        c.a = 0.5f;
        icon.color = c;
    }
    
    private void DeFade()
    {
        icon.color = startingColor;
    }

    #endregion
}
