/*
 * Shop station that cooks a food item from dropped synergy tokens. Drops and hotkeys go through
 * ReceiveShopObject, which accepts only ShopTokenDisplay objects and cooks when the incoming token
 * would be the numberOfItemsToTrigger-th. CookNewItem instantiates the food that returnedFood
 * lists for each matching synergyBase entry and stores it in both itemSlot and
 * BagData.Instance.CookItem, first pushing any earlier dish to the bag. Tokens held in tokensList
 * are taken from ShopTokenPanel and given back by GiveBackTokenIndex or OnDestroy.
 */
using Lean.Localization;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class CookerController : ShopkeeperBase, IDropHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, IHotkeyObject, ITooltipHaver
{
    /// <summary>
    /// Most tokens the cooker holds; a drop cooks only when it would bring tokensList to this
    /// count.
    /// </summary>
    [SerializeField] private int numberOfItemsToTrigger = 3;
    [SerializeField] private List<Image> imageSlots = new List<Image>();
    [SerializeField] private CanvasGroup slotsGroup;
    /// <summary>
    /// synergyBase and returnedFood are parallel lists: a match at synergyBase[i] cooks
    /// ItemManager.Instance.itemList[returnedFood[i]], so returnedFood needs an entry for every
    /// index that can match.
    /// </summary>
    [SerializeField] private List<SynergyData> synergyBase = new List<SynergyData>();
    [SerializeField] private List<int> returnedFood = new List<int>();
    [SerializeField] private ShopItemCellImage itemImage;
    [SerializeField] private PartyItem itemSlot;
    [SerializeField] private KeyCode keyboardKey = KeyCode.C;
    [SerializeField] private GameObject cookingFx;
    [SerializeField] private AudioClip cookingSfx;
    /// <summary>
    /// Tokens taken from ShopTokenPanel and held by the cooker; imageSlots[i] shows tokensList[i].
    /// </summary>
    List<SynergyData> tokensList = new List<SynergyData>();
    private float fadeDelay = .05f;
    private float currentCellsFade;
    private float targetAlpha;
    private InputStateBase inputState;
    public Selectable Selectable { get; set; }
    private void Awake()
    {
        inputState = new CookerInputState(gameObject);
        Selectable = GetComponent<Selectable>();
    }
    private void OnDestroy()
    {
        // Gives each held token back one at a time, so tokens still in the cooker go back to the
        // panel when it is destroyed.
        if (tokensList.Count > 0)
        {
            foreach (SynergyData synergyData in tokensList)
            {
                var returnToken = new List<(SynergyData, int)>();
                returnToken.Add((synergyData, 1));
                ShopTokenPanel.Instance.AddTokens(returnToken);
            }
        }
    }
    private void Start()
    {
        //Preparing the Cooker
        foreach (var image in imageSlots)
        {
            image.sprite = null;
            image.color = ColorManager.Instance.GetKeyColor("transparent");
        }
        targetAlpha = 0;

        // Restores a dish cooked earlier from BagData; selling it fires OnSetSold, which clears
        // CookItem so the dish is not restored again.
        itemSlot.SetItem(BagData.Instance.CookItem);
        itemSlot.OnSetSold += ClearBag;
    }

    private void ClearBag()
    {
        BagData.Instance.CookItem = null;
    }

    public void OnDrop(PointerEventData eventData)
    {
        ReceiveShopObject(eventData.pointerDrag);
    }

    private void CookNewItem(ItemData itemRef, SynergyData incomingToken)
    {
        ItemData newItem;

        // cook to bag replacement
        if (itemSlot.ItemDataL)
        {
            // The previous dish must move to the bag first; if the bag refuses it, the cook stops
            // before any token is taken.
            if (!BagData.Instance.SendItemToBag(itemSlot.ItemDataL))
                return;

            var shopbag = FindObjectOfType<ShopBag>();

            if (shopbag)
                shopbag.Refresh();
        }

        newItem = Instantiate(itemRef, BagData.Instance.ItemHolder);

        BagData.Instance.CookItem = newItem;

        ShopTokenPanel.Instance.TakeTokens((incomingToken, 1));
        tokensList.Add(incomingToken);

        // The new token's sprite goes into the slot for its position, e.g. the third token fills
        // imageSlots[2]; ConsumeSelectedTokens then blanks every slot and empties the list.
        imageSlots[(tokensList.Count - 1)].sprite = incomingToken.Sprite;
        imageSlots[(tokensList.Count - 1)].color = incomingToken.Color;

        itemImage.SetItem(newItem);
        itemSlot.SetItem(newItem);

        targetAlpha = 0;

        var fx = Instantiate(cookingFx, itemSlot.transform);
        Destroy(fx, 2);
        Audio.SoundManager.Play(cookingSfx, AudioVolumes.ShopVolume);

        ConsumeSelectedTokens();
    }
    /// <summary>
    /// Returns tokensList[_index] to the panel and repacks the remaining tokens into the slots from
    /// the left, e.g. removing index 1 from A, B, C shows A, C and a blank third slot. An index
    /// outside tokensList throws.
    /// </summary>
    public void GiveBackTokenIndex(int _index)
    {
        var returnToken = new List<(SynergyData, int)>();
        returnToken.Add((tokensList[_index], 1));
        ShopTokenPanel.Instance.AddTokens(returnToken);
        tokensList.RemoveAt(_index);

        foreach (var image in imageSlots)
        {
            image.sprite = null;
            image.color = ColorManager.Instance.GetKeyColor("transparent");
        }

        int i = 0;
        foreach (var image in imageSlots)
        {
            if (tokensList.Count > i)
            {
                image.sprite = tokensList[i].Sprite;
                image.color = tokensList[i].Color;
            }
            i++;
        }
    }
    private void ConsumeSelectedTokens()
    {
        foreach (var image in imageSlots)
        {
            image.sprite = null;
            image.color = ColorManager.Instance.GetKeyColor("transparent");
        }
        tokensList.Clear();
    }
    void Update()
    {
        // Once within 0.1 of the target, the fade snaps to it and the slot group stays active only
        // if the target is above zero.
        if (Mathf.Abs(currentCellsFade - targetAlpha) < 0.1f)
        {
            currentCellsFade = targetAlpha;
            slotsGroup.gameObject.SetActive(currentCellsFade > 0);
        }
        else
        {
            // The lerp factor is deltaTime / 0.05, so at 60 fps (deltaTime about 0.0167) each
            // frame closes about a third of the remaining gap.
            float deltaTime = (Time.deltaTime) * (1f / fadeDelay);
            currentCellsFade = Mathf.Lerp(currentCellsFade, targetAlpha, deltaTime);
            slotsGroup.alpha = currentCellsFade;
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        AudioMenuOpener.Play(Data.SoundType.actionOpen);
        if (eventData.pointerDrag)
        {
            var tokenCheck = eventData.pointerDrag.GetComponent<ShopTokenDisplay>();
            if (tokenCheck)
            {
                int i = 0;
                // Uses the same name match as ReceiveShopObject, so the tooltip previews the dish
                // the token would cook; if several entries match, the last one set up wins.
                foreach (var checkData in synergyBase)
                {
                    if (checkData.Name.Replace(" ", "").ToLower().StartsWith(tokenCheck.Data.Name.Replace(" ", "").ToLower()))
                    {
                        TooltipManager.Instance?.SetUpTooltipItem(ItemManager.Instance.itemList[returnedFood[i]],
                            LeanLocalization.GetTranslationText("itemTitle_" + ItemManager.Instance.itemList[returnedFood[i]].Name),
                         "",
                         "",
                         LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo"));
                    }
                    i++;
                }
            }
            // Hero checks run apart from the token check; a dragged object that is neither a token
            // nor a hero sets no tooltip.
            var heroCheck = eventData.pointerDrag.GetComponent<ShopHero>();
            var heroPartyCheck = eventData.pointerDrag.GetComponent<PartyHero>();
            if (heroCheck || heroPartyCheck)
            {
                TooltipManager.Instance?.SetUp(
            LeanLocalization.GetTranslationText("The Cooker"),
            LeanLocalization.GetTranslationText("Cooker_Hero_Drag"),
            "",
            LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo"));
            }
        }
        else
        {
            TooltipManager.Instance?.SetUp(
                LeanLocalization.GetTranslationText("The Cooker"),
                LeanLocalization.GetTranslationText("Cooker_Base_Drag"),
                "",
                LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo"));
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }
    public override bool ReceiveShopObject(GameObject receivingObject)
    {
        if (receivingObject == null)
            return false;

        var itemCheck = receivingObject.GetComponent<ShopTokenDisplay>();

        if (!itemCheck || tokensList.Count >= numberOfItemsToTrigger)
            return false;

        // Only the drop that completes the set cooks. Names are compared without spaces and in
        // lower case, and a synergyBase name only has to start with the token's name, e.g. "Red
        // Herb" matches token "red"; each matching entry runs CookNewItem and takes one token.
        if (tokensList.Count + 1 == numberOfItemsToTrigger)
        {
            int i = 0;

            foreach (var checkData in synergyBase)
            {
                if (checkData.Name.Replace(" ", "").ToLower().StartsWith(itemCheck.Data.Name.Replace(" ", "").ToLower()))
                {
                    var itemObject = ItemManager.Instance.itemList[returnedFood[i]];
                    CookNewItem(itemObject, itemCheck.Data);
                }
                i++;
            }
        }

        // Calls the token's OnPointerUp with null event data before reporting success, whether or
        // not a dish was cooked.
        itemCheck.OnPointerUp(null);

        return true;
    }

    /// <summary>
    /// Same acceptance test as ReceiveShopObject, with no side effects, for hotkey targeting.
    /// </summary>
    public bool HotkeyCanReceive(GameObject selectedObject)
    {
        if (selectedObject == null)
            return false;

        var itemCheck = selectedObject.GetComponent<ShopTokenDisplay>();

        if (!itemCheck || tokensList.Count >= numberOfItemsToTrigger)
            return false;

        return true;
    }
    public void OnSelect(BaseEventData eventData)
    {
        AudioMenuOpener.Play(Data.SoundType.actionOpen);
        InputManager.AddState(inputState);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        InputManager.RemoveState(inputState);
    }
    public void ShowTooltip()
    {
        TooltipManager.SetControllerPosition(transform.position);
        TooltipManager.Instance?.SetUp(
                     LeanLocalization.GetTranslationText("The Cooker"),
                     LeanLocalization.GetTranslationText("Cooker_Base_Drag"),
                     "",
                     LeanLocalization.GetTranslationText("ShopkeepersHotkeyInfo"));

    }

    public void HideTooltip()
    {
        TooltipManager.Instance.End();
    }
}
