/*
 * A single item slot in the shop's party area that takes items by drag and drop from other slots
 * or from the shop. The slot sits on a hero or in a list owned by an ItemOwner. SetList ties the
 * slot to a position in its owner, and SetItem and SetSold then write each change back to that
 * owner, refresh the cell visuals and raise OnSetItem or OnSetSold. A pointer press starts a pick
 * through DraggerContainer and pointer up ends it. The target slot's OnDrop runs
 * FilterInteraction, which routes another PartyItem to SwapItem and a ShopItem to BuyItem.
 * Selecting the slot pushes a PartyItemInputState onto InputManager until it is deselected.
 */
using System;
using Data;
using DG.Tweening;
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PartyItem : MonoBehaviour, ISelectHandler, IEventSystemHandler, IDeselectHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler, ITooltipHaver
{
    [SerializeField]
    private ShopItemCellImage cellImage;

    [SerializeField]
    private ShopItemCellBorder cellBorder;

    [SerializeField]
    private bool canAutoSell = true;

    [SerializeField]
    private ParticleBoxTrigger particleTrigger;

    [SerializeField]
    public ParticleBoxControl particleBox;

    [SerializeField]
    public PartyHero heroController;

    /// <summary>
    /// When set, FilterInteraction silently refuses items that are not basic or are consumable,
    /// whether they come from another slot or from the shop.
    /// </summary>
    [SerializeField]
    public bool onlyBasicItems;

    /// <summary>
    /// A locked slot refuses drops and picks and shows the locked-slot tooltip on hover; SetItem
    /// and SetSold both clear the flag.
    /// </summary>
    public bool Locked;

    /// <summary>
    /// Blocks drops onto this slot, and in SwapItem it also blocks swaps that would move an item
    /// into it.
    /// </summary>
    public bool CantReceive;

    public ItemData ItemDataL;

    public bool IsDragging;

    public Selectable Selectable { get; set; }

    public bool IsSelected;

    public Action OnSetSold;

    public Action<ItemData> OnSetItem;

    /// <summary>
    /// Position in itemOwner's list, set by SetList; while no owner is set, SetItem and SetSold
    /// skip the owner update.
    /// </summary>
    private int index;

    private ItemOwner itemOwner;

    private InputStateBase inputState;

    private void Awake()
    {
        Selectable = GetComponent<Selectable>();
        inputState = new PartyItemInputState(gameObject);
    }

    public void SetList(ItemOwner itemOwner, int index)
    {
        this.itemOwner = itemOwner;
        this.index = index;
    }

    public void SetItem(ItemData itemData)
    {
        // Unity's bool conversion treats a null or destroyed ItemData as false, so SetItem(null)
        // behaves the same as SetSold; SwapItem relies on this when one side is empty.
        if (!itemData)
        {
            SetSold();
            return;
        }
        Locked = false;
        ItemDataL = itemData;
        itemOwner?.SetItemInIndex(ItemDataL, index);
        cellImage.SetItem(ItemDataL);
        cellBorder?.SetBorder(itemData);
        if (heroController)
        {
            heroController.CheckIfCanReceiveItems();
            AchievementManager.Instance.TriggerHeroReceivedItem(heroController.HeroDataL, itemData);
        }
        // Items held in slots are kept under the bag's item holder, so an item arriving from
        // anywhere else is reparented there.
        if (itemData.transform.parent != BagData.Instance.ItemHolder)
        {
            itemData.transform.SetParent(BagData.Instance.ItemHolder);
        }
        OnSetItem?.Invoke(itemData);
    }

    public void SetSold()
    {
        Locked = false;
        ItemDataL = null;
        itemOwner?.SetItemInIndex(null, index);
        cellImage.SetSold();
        cellBorder?.SetSold();
        if (heroController)
        {
            heroController.CheckIfCanReceiveItems();
        }
        OnSetSold?.Invoke();
    }

    /// <summary>
    /// Only changes the slot's own state and visuals; itemOwner, the hero and OnSetSold are not
    /// notified here.
    /// </summary>
    public void SetLocked()
    {
        Locked = true;
        ItemDataL = null;
        cellImage.SetLocked();
        cellBorder.SetSold();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Empty slots ignore presses entirely, before any speech balloon or tooltip is closed.
        if (ItemDataL == null)
        {
            return;
        }
        FindObjectOfType<SpeechBaloonTextSetup>()?.TryDisableClickingInItem();
        TooltipManager.Instance?.End();
        if (Locked)
        {
            return;
        }
        // Shift plus right click sells the item at once instead of starting a drag, if this slot
        // allows auto-selling.
        if (canAutoSell && Input.GetMouseButtonDown(1) && InputManager.PlayerControls.ShopActions.Shift.IsPressed())
        {
            ShopSellPoint.Instance.SellItem(this);
            return;
        }
        // Holding C while clicking with either button hands the slot to the shopkeeper instead of
        // picking it.
        if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && Input.GetKey(KeyCode.C))
        {
            ShopkeeperController.Instance.SendObjectToShopkeeper(base.gameObject);
            return;
        }
        // Otherwise the item is picked: the dragger shows ItemDataL, the cell fades, and
        // IsDragging stays true until Unpick.
        HotkeyManager.ShowHotkeyObjects(base.gameObject);
        ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(base.gameObject);
        particleTrigger.TriggerApply();
        IsDragging = true;
        DraggerContainer.Instance.SetUpContex(ItemDataL);
        cellImage.Fade();
    }

    /// <summary>
    /// Same pick as OnPointerDown without the modifier-key shortcuts or the hotkey display; it
    /// reads no mouse or key state.
    /// </summary>
    public void FullPick()
    {
        if (ItemDataL == null)
        {
            return;
        }
        FindObjectOfType<SpeechBaloonTextSetup>()?.TryDisableClickingInItem();
        TooltipManager.Instance?.End();
        if (Locked)
        {
            return;
        }
        ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(base.gameObject);
        particleTrigger.TriggerApply();
        IsDragging = true;
        DraggerContainer.Instance.SetUpContex(ItemDataL);
        cellImage.Fade();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Unpick();
    }

    /// <summary>
    /// Undoes each step of a pick. The cell is faded back in only while the slot still holds an
    /// item; an empty cell keeps its sold look.
    /// </summary>
    public void Unpick()
    {
        HotkeyManager.HideHotkeyObjects();
        ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(null);
        particleTrigger.TriggerRemove();
        IsDragging = false;
        TooltipManager.Instance?.End();
        DraggerContainer.Instance.End();
        if (ItemDataL)
        {
            cellImage.DeFade();
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        FilterInteraction(eventData.pointerDrag);
    }

    /// <summary>
    /// Returns whether the drop was taken. Locked or non-receiving slots refuse with the error
    /// sound, another PartyItem is swapped, a ShopItem is bought, and anything else is refused with
    /// the sound. Refusals caused by onlyBasicItems make no sound.
    /// </summary>
    public virtual bool FilterInteraction(GameObject pointerDrag)
    {
        if (Locked || CantReceive)
        {
            AudioMenuOpener.Play(SoundType.Anprr);
            return false;
        }
        PartyItem component = pointerDrag.GetComponent<PartyItem>();
        if (component)
        {
            ItemData itemDataL = component.ItemDataL;
            // With onlyBasicItems set, this reduces to refusing when the item is not basic or is
            // consumable; with it unset, the check never refuses.
            if (onlyBasicItems && ((!onlyBasicItems || !itemDataL.IsBasic) || itemDataL.IsConsumable))
            {
                return false;
            }
            return SwapItem(component);
        }
        ShopItem component2 = pointerDrag.GetComponent<ShopItem>();
        if (component2)
        {
            ItemData itemDataL2 = component2.ItemDataL;
            if (onlyBasicItems && ((!onlyBasicItems || !itemDataL2.IsBasic) || itemDataL2.IsConsumable))
            {
                return false;
            }
            return BuyItem(component2);
        }
        AudioMenuOpener.Play(SoundType.Anprr);
        return false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Clearing pointerDrag cancels the drag, so an empty or locked slot never becomes a drop
        // source.
        if (ItemDataL == null || Locked)
        {
            eventData.pointerDrag = null;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        // Empty unlocked slots stay silent; filled slots show the item tooltip and locked slots
        // show the locked-slot message.
        if (ItemDataL == null && !Locked)
        {
            return;
        }
        AudioMenuOpener.Play(SoundType.TeamIn);
        if (ItemDataL != null && !Locked)
        {
            ShowItemTooltip();
        }
        else if (Locked)
        {
            TooltipManager.Instance?.SetUp((string)new ColoredText("- " + LeanLocalization.GetTranslationText("LOCKED SLOT") + " -", ColorManager.Instance.GetKeyColor("gold")), "", "", LeanLocalization.GetTranslationText("SellHeroesToUnlockSlot"));
        }
    }

    /// <summary>
    /// Shows the tooltip for item in this slot
    /// </summary>
    protected void ShowItemTooltip()
    {
        // When the slot belongs to a hero, that hero's AttributeController is passed to the
        // tooltip along with the item.
        string texto = ItemDataL.DescriptionText;
        AttributeController attributeController = null;
        if (heroController && heroController.HeroDataL)
        {
            attributeController = heroController.HeroDataL.GetComponent<AttributeController>();
        }
        string text = "";
        // Refinement appears as a title suffix: Refine 2 appends +2, and Refine 0 adds nothing.
        if (ItemDataL.Refine > 0)
        {
            text = " +" + ItemDataL.Refine;
        }
        TooltipManager.Instance?.SetUpTooltipItem(ItemDataL, (string)new ColoredText(LeanLocalization.GetTranslationText("itemTitle_" + ItemDataL.Name) + text, ItemManager.Instance.RarityStringToColor(ItemDataL.Rarity)), "", texto, LeanLocalization.GetTranslationText("itemDesc_" + ItemDataL.Name), attributeController);
    }

    /// <summary>
    /// Swaps contents with partyItem, the drag source, or consumes a dropped consumable on this
    /// slot's hero. Returns false with the error sound when the swap is refused.
    /// </summary>
    public bool SwapItem(PartyItem partyItem)
    {
        if (partyItem.Locked)
        {
            AudioMenuOpener.Play(SoundType.Anprr);
            return false;
        }
        // A consumable held in this slot cannot be swapped when either side is a hero slot.
        if (((heroController || partyItem.heroController) && ItemDataL && ItemDataL.IsConsumable))
        {
            AudioMenuOpener.Play(SoundType.Anprr);
            return false;
        }
        // A consumable dropped on a hero slot is applied to the hero through EquipItem, and its
        // source slot is emptied instead of taking part in a swap.
        if (partyItem.ItemDataL && partyItem.ItemDataL.IsConsumable && heroController)
        {
            partyItem.ItemDataL.EquipItem(heroController.HeroDataL.gameObject.GetComponentPlugged<EntityController>(), false);
            partyItem.SetSold();
            WickedAudio.Instance.Play("consume");
            return true;
        }
        // A non-receiving source can still give its item away, but only into an empty slot,
        // because otherwise this slot's item would move into it.
        if (partyItem.CantReceive && ItemDataL)
        {
            AudioMenuOpener.Play(SoundType.Anprr);
            return false;
        }
        // Achievements fire for each hero slot involved before the swap, using the item that slot
        // is about to receive.
        if (heroController)
        {
            AchievementManager.Instance.TriggerHeroReceivedItem(heroController.HeroDataL, partyItem.ItemDataL);
        }
        if (partyItem.heroController)
        {
            AchievementManager.Instance.TriggerHeroReceivedItem(partyItem.heroController.HeroDataL, ItemDataL);
        }
        // The swap goes through a temporary. If either side was empty, SetItem(null) becomes
        // SetSold for the other slot. For example, dragging from a filled slot onto an empty one
        // fills the target and leaves the source sold.
        ItemData itemDataL = ItemDataL;
        SetItem(partyItem.ItemDataL);
        partyItem.SetItem(itemDataL);
        AudioMenuOpener.Play(SoundType.TeamSwap);
        return true;
    }

    /// <summary>
    /// Buys shopItem into this slot and moves any item already here into the bag. An occupied slot
    /// needs a free bag slot (FindEmptySlotInBag not -1), and free items cost nothing. Gold is
    /// spent before the items move, and the shop cell is marked sold last, which also drops it from
    /// ShopData's locked items.
    /// </summary>
    public bool BuyItem(ShopItem shopItem)
    {
        if ((ItemDataL && BagData.Instance.FindEmptySlotInBag() == -1) || Locked || CantReceive)
        {
            AudioMenuOpener.Play(SoundType.Anprr);
            return false;
        }
        if (!shopItem.ItemDataL)
        {
            return false;
        }
        int cost = shopItem.ItemDataL.Cost;
        // Example: an item costing 5 with 3 gold available is refused unless freeItem is set.
        if (cost > ShopData.Instance.Gold && !shopItem.freeItem)
        {
            AudioMenuOpener.Play(SoundType.Anprr);
            return false;
        }
        if (!shopItem.freeItem)
        {
            ShopData.Instance.ChangeGold(-cost, true);
        }
        BagData.Instance.SendItemToBag(ItemDataL);
        ShopBag shopBag = UnityEngine.Object.FindObjectOfType<ShopBag>();
        if (shopBag)
        {
            shopBag.Refresh();
        }
        SetItem(shopItem.ItemDataL);
        shopItem.SetSold();
        return true;
    }

    /// <summary>
    /// Selection and deselection push and pop this slot's input state on InputManager in pairs.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        IsSelected = true;
        AudioMenuOpener.Play(SoundType.TeamIn);
        InputManager.AddState(inputState);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        IsSelected = false;
        InputManager.RemoveState(inputState);
    }

    /// <summary>
    /// Pointer exit only clears IsSelected and the tooltip; the input state stays until OnDeselect.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        IsSelected = false;
        TooltipManager.Instance?.End();
    }

    public void ShowTooltip()
    {
        // Places the tooltip at the slot's position and then fills it with the same content as
        // pointer enter, without the sound.
        TooltipManager.SetControllerPosition(base.transform.position);
        if (ItemDataL != null && !Locked)
        {
            ShowItemTooltip();
        }
        else if (Locked)
        {
            TooltipManager.Instance?.SetUp((string)new ColoredText("- " + LeanLocalization.GetTranslationText("LOCKED SLOT") + " -", ColorManager.Instance.GetKeyColor("gold")), "", "", LeanLocalization.GetTranslationText("SellHeroesToUnlockSlot"));
        }
    }

    public void HideTooltip()
    {
        TooltipManager.Instance?.End();
    }
}
