/*
 * A shop cell that offers one item for sale, with optional cost, light and lock-icon displays.
 * SetItem fills the cell and clears freeItem. SetSold empties the cell, removes the item from
 * ShopData's locked items and raises OnSetSold. A press picks the item for dragging through
 * DraggerContainer until pointer up, unless Shift plus right click sells it directly or a click
 * with C held sends it to the shopkeeper. Hover tooltips and controller tooltips both go through
 * TooltipCall, and the cell itself accepts no drops.
 */
using System;
using Data;
using DG.Tweening;
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour, ISelectHandler, IEventSystemHandler, IDeselectHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler, ITooltipHaver
{
    [SerializeField]
    private ShopItemCellImage cellImage;

    [SerializeField]
    private ShopSellerCost cellCost;

    [SerializeField]
    private ShopSellerLight cellLight;

    [SerializeField]
    private ShopLockedIcon cellLocker;

    [SerializeField]
    private bool canAutoSell = true;

    [SerializeField]
    private ParticleBoxTrigger particleTrigger;

    public ItemData ItemDataL;

    /// <summary>
    /// Lets PartyItem.BuyItem take the item without paying. Every SetItem resets the flag, so it
    /// has to be set after the item is placed.
    /// </summary>
    public bool freeItem;

    public Selectable Selectable { get; set; }

    public Action OnSetSold;

    public Action<ItemData> OnSetItem;

    private InputStateBase inputState;

    private void Awake()
    {
        inputState = new ShopItemInputState(base.gameObject);
        Selectable = GetComponent<Selectable>();
    }

    public void SetItem(ItemData itemData)
    {
        ItemDataL = itemData;
        cellImage.SetItem(ItemDataL);
        cellCost?.SetCost(ItemDataL.Cost);
        cellLight?.SetItemColor(ItemDataL);
        cellLocker?.SetUp();
        freeItem = false;
        OnSetItem?.Invoke(itemData);
    }

    public void SetSold()
    {
        // This runs before ItemDataL is cleared because the removal needs the item reference.
        ShopData.Instance.LockedItems.Remove(ItemDataL);
        ItemDataL = null;
        cellImage.SetSold();
        cellCost?.SetSold();
        cellLight?.SetSold();
        cellLocker?.SetSold();
        OnSetSold?.Invoke();
    }

    /// <summary>
    /// There is no empty check here. BasePick and FullPick skip their item-dependent steps on an
    /// empty cell, but the sell and shopkeeper calls still run.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (canAutoSell && Input.GetMouseButtonDown(1) && InputManager.PlayerControls.ShopActions.Shift.IsPressed())
        {
            BasePick();
            ShopSellPoint.Instance.DirectSellItem(this);
        }
        else if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && Input.GetKey(KeyCode.C))
        {
            BasePick();
            ShopkeeperController.Instance.SendObjectToShopkeeper(base.gameObject);
        }
        else
        {
            HotkeyManager.ShowHotkeyObjects(base.gameObject);
            FullPick();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Unpick();
    }

    /// <summary>
    /// Hides the tutorial hint, and when an item is present, starts the pick particles and closes
    /// the tooltip.
    /// </summary>
    private void BasePick()
    {
        TutorialMaw tutorialMaw = UnityEngine.Object.FindObjectOfType<TutorialMaw>();
        if (tutorialMaw)
        {
            tutorialMaw.Hide();
        }
        if (!(ItemDataL == null))
        {
            particleTrigger.TriggerApply();
            TooltipManager.Instance.End();
        }
    }

    /// <summary>
    /// Only a filled cell registers for WASD moves, fills the dragger and fades; an empty cell gets
    /// just BasePick.
    /// </summary>
    public void FullPick()
    {
        BasePick();
        if (!(ItemDataL == null))
        {
            ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(base.gameObject);
            DraggerContainer.Instance.SetUpContex(ItemDataL);
            cellImage.Fade();
        }
    }

    /// <summary>
    /// Runs on every pointer up. Particles and the dragger are cleared even for empty cells, and
    /// the image fades back in only if an item remains.
    /// </summary>
    public void Unpick()
    {
        HotkeyManager.HideHotkeyObjects();
        ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(null);
        particleTrigger.TriggerRemove();
        TooltipManager.Instance.End();
        DraggerContainer.Instance.End();
        if (ItemDataL)
        {
            cellImage.DeFade();
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        AudioMenuOpener.Play(SoundType.Anprr);
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering while something is being dragged shows nothing.
        if (!(ItemDataL == null) && !eventData.dragging)
        {
            AudioMenuOpener.Play(SoundType.TeamIn);
            TooltipCall();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    /// <summary>
    /// The title is the localized name wrapped in a rich-text color tag using the rarity's hex,
    /// plus a refine suffix such as +3 for Refine 3. No attribute controller is passed.
    /// </summary>
    private void TooltipCall()
    {
        string texto = ItemDataL.DescriptionText;
        string text = "";
        if (ItemDataL.Refine > 0)
        {
            text = " +" + ItemDataL.Refine;
        }
        TooltipManager.Instance.SetUpTooltipItem(ItemDataL, "<color=" + ColorManager.Instance.GetKeyHex(ItemDataL.Rarity) + ">" + LeanLocalization.GetTranslationText("itemTitle_" + ItemDataL.Name) + text + "</color>", "", texto, LeanLocalization.GetTranslationText("itemDesc_" + ItemDataL.Name), null);
    }

    /// <summary>
    /// Select and deselect add and remove ShopItemInputState in pairs.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        AudioMenuOpener.Play(SoundType.TeamIn);
        InputManager.AddState(inputState);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        InputManager.RemoveState(inputState);
    }

    public void ShowTooltip()
    {
        if (!(ItemDataL == null))
        {
            TooltipManager.SetControllerPosition(base.transform.position);
            TooltipCall();
        }
    }

    public void HideTooltip()
    {
        TooltipManager.Instance.End();
    }
}
