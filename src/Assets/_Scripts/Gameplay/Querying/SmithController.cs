/*
 * Runs the Smith shop station: tokens dropped on it raise a shared progress counter, and once it
 * reaches numberOfItemsToTrigger a basic item in the entry slot can be refined into the exit slot.
 * Both slots and the counter live in BagData, so Start restores them and slot events write every
 * later change back. Drops, hotkeys and the ready button route through ReceiveShopObject or
 * UpgradeItem, and selecting the Smith adds its own input state to InputManager. Hover tooltips
 * report progress or explain why a dragged object is refused.
 */
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// This class is meant to be attatched to the Smith shopkeeper object.
/// 
/// The Smith upgrades a basic item into its refined version.
/// The item waiting to be refined is stored inside, and it is refined once enough tokens have been given.
/// </summary>
public class SmithController : ShopkeeperBase, ISelectHandler, IDeselectHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IHotkeyObject, ITooltipHaver
{
    [SerializeField] ShopItemCellImage itemImage;
    /// <summary>
    /// Slot for the item waiting to be refined; its contents mirror BagData.SmithItemEntry.
    /// </summary>
    [SerializeField] SmithEntryItem entryItemSlot;
    /// <summary>
    /// Output slot holding the last refined item; it mirrors BagData.SmithItemExit and its item can
    /// be fed back into the entry slot.
    /// </summary>
    [SerializeField] PartyItem itemSlot;

    [SerializeField] GameObject smithFx;

    [SerializeField] AudioClip smithSfxToken;
    [SerializeField] AudioClip smithSfxDelivery;

    [SerializeField] Slider progressSlider;
    [SerializeField] GameObject progressSliderObject;
    [SerializeField] GameObject readyButton;

    /// <summary>
    /// Tokens needed before an upgrade is allowed; progress counts up to exactly this value.
    /// </summary>
    [SerializeField] int numberOfItemsToTrigger = 3;
    [SerializeField] KeyCode keyboardKey = KeyCode.C;

    /// <summary>
    /// Set in Awake, so the most recently awakened Smith is the one referenced.
    /// </summary>
    public static SmithController Instance;

    /// <summary>
    /// Created once in Awake and added to or removed from InputManager on select and deselect;
    /// several methods cast it back to SmithInputState to refresh the cursor after progress
    /// changes.
    /// </summary>
    private InputStateBase inputState;
    public Selectable Selectable { get; set; }

    #region ICONDITIONS
    /// <summary>
    /// True when the refined item could move back into the empty entry slot, provided it is not
    /// already at max level.
    /// </summary>
    public bool CanSelfFeed
    {
        get
        {
            return entryItemSlot.ItemDataL == null && itemSlot.ItemDataL != null && !itemSlot.ItemDataL.IsMaxLevel();
        }
    }
    /// <summary>
    /// Needs full progress plus a basic entry item that is not at max level.
    /// </summary>
    public bool CanForge
    {
        get
        {
            return BagData.Instance.SmithProgress >= numberOfItemsToTrigger && entryItemSlot.ItemDataL && entryItemSlot.ItemDataL.IsBasic && !entryItemSlot.ItemDataL.IsMaxLevel();
        }
    }
    /// <summary>
    /// Tokens are accepted only while progress is below the threshold, e.g. at 0, 1 or 2 out of 3.
    /// </summary>
    public bool CanAddToken
    {
        get
        {
            return BagData.Instance.SmithProgress < numberOfItemsToTrigger;
        }
    }
    #endregion

    #region START
    void Awake()
    {
        Instance = this;
        inputState = new SmithInputState(gameObject);
        Selectable = GetComponent<Selectable>();
    }

    /// <summary>
    /// The set-item handlers are subscribed before SetItem restores the saved slots, so the
    /// restored items are written straight back into BagData.
    /// </summary>
    private void Start()
    {
        itemImage.EmptyVisualSlot();
        itemSlot.OnSetItem += SetBagExit;
        itemSlot.SetItem(BagData.Instance.SmithItemExit);
        itemSlot.OnSetSold += ClearBagExit;
        entryItemSlot.OnSetItem += SetBagEntry;
        entryItemSlot.SetItem(BagData.Instance.SmithItemEntry);
        entryItemSlot.OnSetSold += ClearBagEntry;

        (inputState as SmithInputState).SmithCursorUpdate();

        // Restores the bar for saved progress, e.g. 2 of 3 tokens gives 0.667; at zero the bar is
        // left untouched.
        if (BagData.Instance.SmithProgress > 0)
        {
            progressSliderObject.SetActive(true);
            progressSlider.value = (float)BagData.Instance.SmithProgress / numberOfItemsToTrigger;
        }
    }
    #endregion

    #region BAG
    /// <summary>
    /// These handlers keep BagData in step with what the two slots hold.
    /// </summary>
    private void SetBagEntry(ItemData itemData)
    {
        BagData.Instance.SmithItemEntry = itemData;
    }
    private void ClearBagEntry()
    {
        BagData.Instance.SmithItemEntry = null;
    }
    private void SetBagExit(ItemData itemData)
    {
        BagData.Instance.SmithItemExit = itemData;
    }
    private void ClearBagExit()
    {
        BagData.Instance.SmithItemExit = null;
    }
    #endregion

    #region INPUT
    /// <summary>
    /// A drop goes through the same checks as every other delivery.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        ReceiveShopObject(eventData.pointerDrag);
    }

    /// <summary>
    /// Callers check that progress is below the threshold; this adds one, e.g. 1 to 2 of 3 sets the
    /// bar to 0.667, and takes one token of the dropped token's kind from the panel.
    /// </summary>
    private void InsertToken(ShopTokenDisplay incomingToken)
    {
        progressSliderObject.SetActive(true);

        BagData.Instance.SmithProgress++;
        progressSlider.value = (float)BagData.Instance.SmithProgress / numberOfItemsToTrigger;

        (inputState as SmithInputState).SmithCursorUpdate();

        ShopTokenPanel.Instance.TakeTokens((incomingToken.Data, 1));
        ShopTokenPanel.Instance.RefreshTokens();

        Audio.SoundManager.Play(smithSfxToken, AudioVolumes.ShopVolume);
    }
    /// <summary>
    /// Runs UpgradeItem and discards its result; unlike the null-object path of ReceiveShopObject,
    /// it does not check SmithProgress first.
    /// </summary>
    public void UpgradeItemDirect()
    {
        UpgradeItem();
    }
    /// <summary>
    /// Fails without changing anything if the entry item has no RefineController or if an item
    /// already in the exit slot cannot be sent to the bag; only after both checks does it reset
    /// progress and hide the bar and ready button.
    /// </summary>
    public bool UpgradeItem()
    {
        if (!entryItemSlot.ItemDataL || !entryItemSlot.ItemDataL.TryGetComponent<RefineController>(out var refiner))
            return false;

        if (itemSlot.ItemDataL)
        {
            if (!BagData.Instance.SendItemToBag(itemSlot.ItemDataL))
                return false;

            var shopBag = FindObjectOfType<ShopBag>();
            if (shopBag)
            {
                shopBag.Refresh();
            }
        }

        progressSlider.value = 0;
        BagData.Instance.SmithProgress = 0;

        (inputState as SmithInputState).SmithCursorUpdate();

        progressSliderObject.SetActive(false);
        readyButton.SetActive(false);

        var tempFX = Instantiate(smithFx, itemSlot.transform);
        Destroy(tempFX, 2);

        Audio.SoundManager.Play(smithSfxDelivery, AudioVolumes.ShopVolume);

        var oldItem = entryItemSlot.ItemDataL;
        // RefineItem(false) may return null, in which case the same item moves to the exit slot
        // unrefined; otherwise the entry item's object is destroyed and a fresh copy of the
        // refined item takes its place.
        var refin = refiner.RefineItem(false);

        if (refin != null)
        {
            Destroy(oldItem.gameObject);

            oldItem = Instantiate(refin);
        }

        // Both slot changes reach BagData through their events before SaveAll stores the result.
        itemSlot.SetItem(oldItem);
        entryItemSlot.SetSold();

        WickedSaveManager.Instance.SaveAll();

        return true;
    }

    /// <summary>
    /// The button shows only while progress equals the threshold exactly and the entry slot holds
    /// an item; the reset in UpgradeItem hides it again.
    /// </summary>
    private void Update()
    {
        if (BagData.Instance.SmithProgress == numberOfItemsToTrigger)
            readyButton.SetActive(entryItemSlot.ItemDataL);
    }
    #endregion
    #region POINTERENTER
    //This function controls the tooltip.
    public void OnPointerEnter(PointerEventData eventData)
    {
        AudioMenuOpener.Play();

        // With something dragged, each check below may set the tooltip, and a later match replaces
        // an earlier one.
        if (eventData.pointerDrag)
        {
            if (eventData.pointerDrag.GetComponent<ShopTokenDisplay>())
            {
                if (BagData.Instance.SmithProgress < numberOfItemsToTrigger)
                {
                    TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Smith", "", null, true), LeanLocalization.GetTranslationText("SmithProgress", "", null, true), BagData.Instance.SmithProgress + "/" + numberOfItemsToTrigger, LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo", "", null, true), 0);
                }
                else
                    TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Smith", "", null, true), LeanLocalization.GetTranslationText("SmithMaxProgress", "", null, true), BagData.Instance.SmithProgress + "/" + numberOfItemsToTrigger, LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo", "", null, true), 0);
            }

            // Heroes and non-basic items get the Smith title wrapped in red X marks with a refusal
            // message.
            if (eventData.pointerDrag.GetComponent<ShopHero>() || eventData.pointerDrag.GetComponent<PartyHero>())
            {
                TooltipManager.Instance?.SetUp(RedX(LeanLocalization.GetTranslationText("The Smith", "", null, true)), LeanLocalization.GetTranslationText("Smith_Hero_Drag", "", null, true), "", LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo", "", null, true), 0);
            }

            if (eventData.pointerDrag.GetComponent<ShopItem>() is ShopItem shopItem && !shopItem.ItemDataL.IsBasic)
            {
                TooltipManager.Instance?.SetUp(RedX(LeanLocalization.GetTranslationText("The Smith", "", null, true)), LeanLocalization.GetTranslationText("OnlyBasicItem", "", null, true), "", LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo", "", null, true), 0);
            }

            if (eventData.pointerDrag.GetComponent<PartyItem>() is PartyItem partyItem && !partyItem.ItemDataL.IsBasic)
            {
                TooltipManager.Instance?.SetUp(RedX(LeanLocalization.GetTranslationText("The Smith", "", null, true)), LeanLocalization.GetTranslationText("OnlyBasicItem", "", null, true), "", LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo", "", null, true), 0);
            }
        }
        else
        {
            // Without a drag, the text depends on progress: none, partial shown as e.g. "2/3", or
            // full.
            if (BagData.Instance.SmithProgress == 0)
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Smith", "", null, true), LeanLocalization.GetTranslationText("Smith_Base_Drag", "", null, true), "", LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo", "", null, true), 0);
            else
            {
                if (BagData.Instance.SmithProgress < numberOfItemsToTrigger)
                    TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Smith", "", null, true), LeanLocalization.GetTranslationText("SmithProgress", "", null, true), BagData.Instance.SmithProgress + "/" + numberOfItemsToTrigger, LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo", "", null, true), 0);
                else
                    TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Smith", "", null, true), LeanLocalization.GetTranslationText("SmithMaxProgress", "", null, true), BagData.Instance.SmithProgress + "/" + numberOfItemsToTrigger, LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo", "", null, true), 0);
            };
        }
    }
    /// <summary>
    /// Wraps the title as a red "X ", the text, then a red " X".
    /// </summary>
    private string RedX(string original)
    {
        return (string)new ColoredText("X ", Color.red) + original + (string)new ColoredText(" X", Color.red);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }
    #endregion

    #region PUBLIC FUNCTIONS
    /// <summary>
    /// With a null object, an item in the exit slot is offered back to an empty entry slot;
    /// otherwise an upgrade runs only when progress is exactly full.
    /// </summary>
    public override bool ReceiveShopObject(GameObject receivingObject)
    {
        if (receivingObject == null)
        {
            if (entryItemSlot.ItemDataL == null && itemSlot.ItemDataL != null)
            {
                if (entryItemSlot.FilterInteraction(itemSlot.gameObject))
                {
                    itemSlot.SetSold();
                    return true;
                }
                return false;
            }

            return BagData.Instance.SmithProgress == numberOfItemsToTrigger && UpgradeItem();
        }

        // Tokens are taken only below the threshold.
        if (receivingObject.TryGetComponent<ShopTokenDisplay>(out var incomingToken) && BagData.Instance.SmithProgress < numberOfItemsToTrigger)
        {
            InsertToken(incomingToken);

            incomingToken.OnPointerUp(null);

            return true;
        }

        // Party and shop items go to the entry slot, whose FilterInteraction decides acceptance;
        // anything else is refused.
        return
            (receivingObject.TryGetComponent<PartyItem>(out var incomingPartyItem) ||
            receivingObject.TryGetComponent<ShopItem>(out var incomingShopItem))
            && entryItemSlot.FilterInteraction(receivingObject);
    }
    /// <summary>
    /// Same move as the first branch of the null-object path in ReceiveShopObject, without the
    /// fallback to upgrading.
    /// </summary>
    public bool SelfFeed()
    {
        if (entryItemSlot.ItemDataL == null && itemSlot.ItemDataL != null)
        {
            if (entryItemSlot.FilterInteraction(itemSlot.gameObject))
            {
                itemSlot.SetSold();
                return true;
            }
            return false;
        }

        return false;
    }

    /// <summary>
    /// Answers ahead of a hotkey delivery: tokens count only below the threshold, and items must be
    /// basic with the entry slot empty, checked here without FilterInteraction.
    /// </summary>
    public bool HotkeyCanReceive(GameObject selectedObject)
    {
        if (selectedObject.TryGetComponent<ShopTokenDisplay>(out var incomingToken) && BagData.Instance.SmithProgress < numberOfItemsToTrigger)
        {
            return true;
        }

        if (selectedObject.TryGetComponent<PartyItem>(out var partyItem))
            return partyItem.ItemDataL && partyItem.ItemDataL.IsBasic && entryItemSlot.ItemDataL == null;

        if (selectedObject.TryGetComponent<ShopItem>(out var shopItem))
            return shopItem.ItemDataL && shopItem.ItemDataL.IsBasic && entryItemSlot.ItemDataL == null;

        return false;
    }
    #endregion

    /// <summary>
    /// Same progress texts as an undragged hover, placed at this object's position first.
    /// </summary>
    public void ShowTooltip()
    {
        TooltipManager.SetControllerPosition(transform.position);

        if (BagData.Instance.SmithProgress == 0)
            TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Smith", "", null, true), LeanLocalization.GetTranslationText("Smith_Base_Drag", "", null, true), "", LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo", "", null, true), 0);
        else
        {
            if (BagData.Instance.SmithProgress < numberOfItemsToTrigger)
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Smith", "", null, true), LeanLocalization.GetTranslationText("SmithProgress", "", null, true), BagData.Instance.SmithProgress + "/" + numberOfItemsToTrigger, LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo", "", null, true), 0);
            else
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Smith", "", null, true), LeanLocalization.GetTranslationText("SmithMaxProgress", "", null, true), BagData.Instance.SmithProgress + "/" + numberOfItemsToTrigger, LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo", "", null, true), 0);
        };
    }
    public void HideTooltip()
    {
        TooltipManager.Instance.End();
    }
    #region SELECT/DESELECT
    /// <summary>
    /// While the Smith is selected, its input state is added to InputManager; deselecting removes
    /// it.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        AudioMenuOpener.Play();

        InputManager.AddState(inputState);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        InputManager.RemoveState(inputState);
    }
    #endregion


}
