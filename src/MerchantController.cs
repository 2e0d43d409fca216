/*
 * Runs a merchant slot that takes one shop token and reveals a random merchant item. The token
 * arrives by drop, either here or forwarded by ReceiveShopObject. The revealed flag and the item
 * live in BagData. Start therefore either clears them when the shop can refresh and ShopSave is
 * unset, or redisplays the stored item. The output slot's events keep BagData.MerchantItem in
 * step. Tooltip text depends on the revealed flag, and select or deselect pushes or pops this
 * object's input state on InputManager.
 */
using System;
using System.Linq;
using Audio;
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MerchantController : ShopkeeperBase, ISelectHandler, IDeselectHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IHotkeyObject, ITooltipHaver
{
    [SerializeField] private ShopItem itemOutput;
    [SerializeField] private GameObject outputObject;
    [SerializeField] private GameObject merchantFx;
    [SerializeField] private AudioClip merchantSfx;
    [SerializeField] private AudioClip merchantSfxLaugh;
    [SerializeField] private Image courtain;
    [SerializeField] private Sprite courtainSprite;
    [SerializeField] private BounceOnTrigger bouncer;
    /// <summary>
    /// Created once in Awake so that RemoveState in OnDeselect gets the same instance that OnSelect
    /// added.
    /// </summary>
    InputStateBase inputState;
    [SerializeField] private KeyCode keyboardKey = KeyCode.C;

    public Selectable Selectable { get; set; }

    private void Awake()
    {
        inputState = new MerchantInputState(this.gameObject);
        Selectable = GetComponent<Selectable>();
    }

    private void Start()
    {
        // A fresh shop resets the reveal and destroys the held item object. Otherwise a revealed
        // merchant redisplays its stored item without effects. A null stored item shows as sold.
        if (ShopData.Instance.CanRefreshShop && !ShopData.Instance.ShopSave)
        {
            BagData.Instance.MerchantRevealed = false;
            if (BagData.Instance.MerchantItem)
            {
                Destroy(BagData.Instance.MerchantItem);
                BagData.Instance.MerchantItem = null;
            }
        }
        else if (BagData.Instance.MerchantRevealed)
        {
            ShowItem(BagData.Instance.MerchantItem, true);
        }

        // Every item placed in the output is stored and followed by a full save. Selling clears
        // the stored item but does not save here.
        itemOutput.OnSetItem += itemData =>
        {
            BagData.Instance.MerchantItem = itemData;
            WickedSaveManager.Instance.SaveAll();
        };
        itemOutput.OnSetSold += () =>
        {
            BagData.Instance.MerchantItem = null;
        };
    }
    public void OnDrop(PointerEventData eventData)
    {
        ReceiveShopObject(eventData.pointerDrag);
    }

    private void InsertToken(ShopTokenDisplay incomingToken)
    {
        // Consumes one token of the dropped token's type.
        ShopTokenPanel.Instance.TakeTokens((incomingToken.Data, 1));
        ShopTokenPanel.Instance.RefreshTokens();
        
        SoundManager.Play(merchantSfx, AudioVolumes.ShopVolume);
        SoundManager.Play(merchantSfxLaugh, AudioVolumes.ShopVolume );

        // Set before the item appears, so ReceiveShopObject and HotkeyCanReceive refuse further
        // tokens.
        BagData.Instance.MerchantRevealed = true;

        // The progress-based item is used only for its rarity. The shown item is a random
        // merchant-list entry of that same rarity, instantiated as a copy under ItemHolder.
        ItemData itemRef = ItemManager.Instance.GetRandomItemBasedOnProgress();
        ItemData newItem = Instantiate(ItemManager.Instance.itemListMerchant.Where(x => x.Rarity == itemRef.Rarity).Random(), BagData.Instance.ItemHolder);
        ShowItem(newItem);
    }
    
    [ContextMenu("Debug Item")]
    void DebugItem()
    {
        ItemData itemRef = ItemManager.Instance.GetRandomItemBasedOnProgress();
        ItemData newItem = Instantiate(ItemManager.Instance.itemListMerchant.Where(x => x.Rarity == itemRef.Rarity).Random(), BagData.Instance.ItemHolder);
        ShowItem(newItem);
    }



    public void ShowItem(ItemData itemToShow, bool loading = false)
    {
        // Switching the curtain sprite and turning off its raycast target lets pointer events
        // reach the output object behind it.
        courtain.sprite = courtainSprite;
        courtain.raycastTarget = false;
        outputObject.SetActive(true);
        if (itemToShow)
            itemOutput.SetItem(itemToShow);
        else
            itemOutput.SetSold();
        
        // When restoring a saved state, the spawn effect and bounce are skipped; the effect is
        // otherwise destroyed after two seconds.
        if(loading) return;
        Destroy(Instantiate(merchantFx, itemOutput.transform), 2f);
        bouncer.AnimateBounce();
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        AudioMenuOpener.Play(Data.SoundType.Hover);

        // While something is being dragged, only a token drag shows a tooltip; dragging anything
        // else shows none.
        if (eventData.pointerDrag)
        {
            if (eventData.pointerDrag.GetComponent<ShopTokenDisplay>())
            {
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Merchant"), LeanLocalization.GetTranslationText("Merchant_Base_Drag"), "", LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo"));
            }
        }
        else
        {
            if (BagData.Instance.MerchantRevealed)
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Merchant"), LeanLocalization.GetTranslationText("Merchant_Base_Open"), "", LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo"));
            else
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Merchant"), LeanLocalization.GetTranslationText("Merchant_Base_Drag"), "", LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo"));

        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    /// <summary>
    /// Returns false for null, for non-token objects, or once revealed. On success it releases the
    /// token's drag by calling its pointer-up handler with null.
    /// </summary>
    public override bool ReceiveShopObject(GameObject receivingObject)
    {
        if(receivingObject == null) return false;
        ShopTokenDisplay incomingToken = receivingObject.GetComponent<ShopTokenDisplay>();
        if (!incomingToken) return false;
        if (BagData.Instance.MerchantRevealed) return false;

        InsertToken(incomingToken);
        incomingToken.OnPointerUp(null);
        return true;
    }

    /// <summary>
    /// Mirrors ReceiveShopObject's conditions, but selectedObject must not be null because
    /// GetComponent is called on it directly.
    /// </summary>
    public bool HotkeyCanReceive(GameObject selectedObject)
    {
        return selectedObject.GetComponent<ShopTokenDisplay>() && !BagData.Instance.MerchantRevealed;
    }

    public void ShowTooltip()
    {
        // Anchors the tooltip at the merchant for controller navigation, where no pointer position
        // exists.
        TooltipManager.SetControllerPosition(this.transform.position);
        if (BagData.Instance.MerchantRevealed)
            TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Merchant"), LeanLocalization.GetTranslationText("Merchant_Base_Open"), "", LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo"));
        else
            TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("The Merchant"), LeanLocalization.GetTranslationText("Merchant_Base_Drag"), "", LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo"));
    }

    public void HideTooltip()
    {
        TooltipManager.Instance.End();
    }
    public void OnSelect(BaseEventData eventData)
    {
        AudioMenuOpener.Play(Data.SoundType.Hover);
        InputManager.AddState(inputState);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        InputManager.RemoveState(inputState);
    }
}
