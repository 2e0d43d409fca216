/*
 * Takes decoration items dropped onto the tree or sent to it by hotkey, turns their rarity into
 * points kept in the static xmasPermanence.actualPoints, and swaps the tree sprite as points grow.
 * When the layer is one below maxLayer and the XmasEvent pref is 1, Start locks the next button
 * and shows the xmas button. Sleeping then spends the points to fill each gift slot with a random
 * item of a matching tier, or with item 106 when there are no points, and unlocks next after five
 * seconds. Gifts are mirrored in BagData.Instance.XmasItems so they can be restored, and selling a
 * slot clears its entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Lean.Localization;
using UnityEngine.UI;

public class xmasTreeController : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IHotkeyObject, ITooltipHaver
{
    [SerializeField]
    Button nextButton;
    [SerializeField]
    Button XmasButton;
    [SerializeField]
    ParticleSystem particleEffect;
    [SerializeField]
    Transform pivot;

    [SerializeField]
    List<ShopItemCellImage> itemImage = new List<ShopItemCellImage>();
    [SerializeField]
    List<PartyItem> itemSlot = new List<PartyItem>();

    [SerializeField]
    AudioClip audioHover;
    [SerializeField]
    AudioClip audioDecoration;
    [SerializeField]
    AudioClip audioSleep;
    [SerializeField]
    AudioClip audioSleep2;
    [SerializeField]
    AudioClip audioHohoho;
    [SerializeField]
    AudioClip audioCoal;

    public static xmasTreeController Instance;

    [SerializeField]
    List<Sprite> treeArtProgress = new List<Sprite>();

    /// <summary>
    /// Caps how many points count toward the tree sprite; points above it still pile up in
    /// actualPoints.
    /// </summary>
    [SerializeField]
    int maxPoints = 45;

    /// <summary>
    /// Set once sleeping starts, so a second sleep call does nothing; it also picks the tooltip
    /// text.
    /// </summary>
    bool slept = false;

    public Selectable Selectable { get; set; }

    private void Awake()
    {
        Instance = this;
        Selectable = GetComponent<Selectable>();
    }

    void Start()
    {
        // With no slots assigned, the restore and the sell subscriptions below are both skipped.
        if(itemSlot.IsEmpty()) return;

        // Restoring expects at least three entries in both XmasItems and itemSlot whenever
        // XmasItems is not empty.
        if(!BagData.Instance.XmasItems.IsEmpty())
        {
            itemSlot[0].SetItem(BagData.Instance.XmasItems[0]);
            itemSlot[1].SetItem(BagData.Instance.XmasItems[1]);
            itemSlot[2].SetItem(BagData.Instance.XmasItems[2]);
        }
        // Each handler nulls its own XmasItems entry when that slot's item is sold, so a sold gift
        // is not restored later.
        itemSlot[0].OnSetSold += AuxSell0;
        itemSlot[1].OnSetSold += AuxSell1;
        itemSlot[2].OnSetSold += AuxSell2;

        if((MapGlobalInfo.actualLayer == (MapGlobalInfo.maxLayer - 1)) && PlayerPrefs.GetInt("XmasEvent", 0) == 1)
        {
            nextButton.interactable = false;
            XmasButton.gameObject.SetActive(true);
        }
    }

    void AuxSell0()
    {
        BagData.Instance.XmasItems[0] = null;
    }

    void AuxSell1()
    {
        BagData.Instance.XmasItems[1] = null;
    }

    void AuxSell2()
    {
        BagData.Instance.XmasItems[2] = null;
    }

    public void OnDrop(PointerEventData eventData)
    {
        FilterInteraction(eventData.pointerDrag);
    }

    /// <summary>
    /// Returns false without side effects for anything but a decoration PartyItem; otherwise the
    /// item is used up and true is returned.
    /// </summary>
    public bool FilterInteraction(GameObject gameObject)
    {
        PartyItem item = gameObject.GetComponent<PartyItem>();
        if(item == null || item.ItemDataL.IsDecoration == false)
        {
            return false;
        }
        else
        {
            // Rarity maps to 1 to 5 points; an unlisted rarity adds nothing but the item is still
            // marked sold.
            switch(item.ItemDataL.Rarity)
            {
                case "common":
                    xmasPermanence.actualPoints += 1;
                    break;
                case "rare":
                    xmasPermanence.actualPoints += 2;
                    break;
                case "epic":
                    xmasPermanence.actualPoints += 3;
                    break;
                case "legendary":
                    xmasPermanence.actualPoints += 4;
                    break;
                case "unique":
                    xmasPermanence.actualPoints += 5;
                    break;
            }
            AudioMenuOpener.PlayDirect(audioDecoration);
            // Spawns a burst at the pivot, parented to the tree and tinted by the dropped item's
            // rarity.
            var main = Instantiate(particleEffect, pivot.transform.position, Quaternion.identity, transform ).main;
            main.startColor = ItemManager.Instance.RarityStringToColor(item.ItemDataL.Rarity);
            item.SetSold();
            UpdateTreeArt();
            // Passing null ends the drag of the consumed item.
            item.OnPointerUp(null);
            return true;
        }
    }

    void UpdateTreeArt()
    {
        // Index is floor(min(points, maxPoints) / maxPoints * (Count - 4)); with maxPoints 45, 20
        // points and ten sprites this is floor(0.444 * 6) = 2. Full points reach index Count - 4,
        // so the last sprites are shown only by the sleep step.
        GetComponent<Image>().sprite = treeArtProgress[(int)Mathf.Floor((((float) Mathf.Min(maxPoints, xmasPermanence.actualPoints)) / maxPoints) * (treeArtProgress.Count-4))];
    }

    void OnEnable()
    {
        // Points reset only on layer 1, so decorations build up across layers through the static
        // field.
        if(MapGlobalInfo.actualLayer == 1) xmasPermanence.actualPoints = 0;
        // Visual gift slots are cleared on every enable, unlike the item slots.
        foreach(ShopItemCellImage visualSlots in itemImage)
        {
            visualSlots.EmptyVisualSlot();
        }
        UpdateTreeArt();
    }

    [ContextMenu("Sleep to get gifts")]
    public void SleepToGetGifts()
    {
        if(slept) return;

        LevelLoader.Instance.BlinkCurtains(1f);
        StartCoroutine(SleepToGetGiftsAux());
    }

    IEnumerator SleepToGetGiftsAux()
    {
        slept = true;
        
        // The gift step runs half a second after the curtain blink is started.
        yield return new WaitForSeconds(0.5f);

        AudioMenuOpener.PlayDirect(audioSleep2);

        // Started before the branch, so both the empty and the normal path unlock next after five
        // seconds.
        StartCoroutine(EnableNext());

        if(xmasPermanence.actualPoints == 0)
        {
            // With zero points, every slot gets its own copy of item 106 under ItemHolder.
            for(int i = 0; i < itemImage.Count; i++)
            {
                ItemData temp = Instantiate(ItemManager.Instance.GetItem(106), BagData.Instance.ItemHolder);
                itemImage[i].SetItem(temp);
                itemSlot[i].SetItem(temp);
                BagData.Instance.XmasItems[i] = temp;
            }

            yield return new WaitForSeconds(1f);

            AudioMenuOpener.PlayDirect(audioCoal);

            yield break;
        }

        AudioMenuOpener.PlayDirect(audioSleep);

        for(int i = 0; i < itemImage.Count; i++)
        {
            // Each slot draws up to 15 points and tier is the integer division by 5; with 20
            // points the slots draw 15, 5 and 0, giving legendary, rare and common.
            int addedPoints = Mathf.Min(xmasPermanence.actualPoints, 15);
            xmasPermanence.actualPoints -= addedPoints;
            int newIndex = Mathf.FloorToInt(addedPoints/5);
            ItemData temp;
            switch(newIndex)
            {
                case 0:
                temp = ItemManager.Instance.GetRandomOfTier("common");
                break;
                case 1:
                temp = ItemManager.Instance.GetRandomOfTier("rare");
                break;
                case 2:
                temp = ItemManager.Instance.GetRandomOfTier("epic");
                break;
                case 3:
                temp = ItemManager.Instance.GetRandomOfTier("legendary");
                break;
                default:
                temp = ItemManager.Instance.GetRandomOfTier("legendary");
                break;
            }
            // Copies the picked template so the gift is a separate object; the same copy goes to
            // the image, the slot and XmasItems.
            temp = Instantiate(temp, BagData.Instance.ItemHolder);
            itemImage[i].SetItem(temp);
            itemSlot[i].SetItem(temp);
            BagData.Instance.XmasItems[i] = temp;

            var main = Instantiate(particleEffect, itemImage[i].transform.position, Quaternion.identity, itemImage[i].transform).main;
            main.startColor = ItemManager.Instance.RarityStringToColor(itemSlot[i].ItemDataL.Rarity);
        }
        // After gifts are handed out the tree shows its final sprite and any leftover points are
        // dropped.
        GetComponent<Image>().sprite = treeArtProgress[treeArtProgress.Count - 1];
        xmasPermanence.actualPoints = 0;

        AudioMenuOpener.PlayDirect(audioHohoho);

        yield return new WaitForSeconds(0.5f);

        var main2 = Instantiate(particleEffect, pivot.transform.position, Quaternion.identity, transform ).main;
        main2.startColor = ItemManager.Instance.RarityStringToColor("legendary");
    }

    /// <summary>
    /// Keeps next locked for five seconds after sleeping begins.
    /// </summary>
    IEnumerator EnableNext()
    {
        yield return new WaitForSeconds(5f);
    
        nextButton.interactable = true;
    }

    #region Development
    /// <summary>
    /// Editor context menu entries that add points to test tree growth and gift tiers.
    /// </summary>
    [ContextMenu("+10 points")]
    void DebugPoints()
    {
        print("+10 points");
        xmasPermanence.actualPoints += 10;
    }

    [ContextMenu("+5 points")]
    void DebugPoints5()
    {
        print("+5 points");
        xmasPermanence.actualPoints += 5;
    }
    #endregion

    /// <summary>
    /// Hover sound always plays; the tooltip then depends on what is being dragged, or on map
    /// progress when nothing is.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        AudioMenuOpener.PlayDirect(audioHover);

        if(eventData.pointerDrag)
        {
            // Decorations get the drag hint and other party items get the not-decoration text.
            PartyItem item = eventData.pointerDrag.GetComponent<PartyItem>();
            if(item)
            {
                if(!item.ItemDataL.IsDecoration)
                {
                    TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("XmasTree"), LeanLocalization.GetTranslationText("XmasTree_Drag_NotDecor"));
                }
                else
                {
                    TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("XmasTree"), LeanLocalization.GetTranslationText("XmasTree_Drag_Decor"));
                }
                return;
            }

            // Shop items, heroes and token displays all get the not-decoration text; any other
            // dragged object shows no tooltip.
            if(eventData.pointerDrag.GetComponent<ShopItem>())
            {
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("XmasTree"), LeanLocalization.GetTranslationText("XmasTree_Drag_NotDecor"));
                return;
            }

            if(eventData.pointerDrag.GetComponent<PartyHero>())
            {
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("XmasTree"), LeanLocalization.GetTranslationText("XmasTree_Drag_NotDecor"));
                return;
            }

            if(eventData.pointerDrag.GetComponent<ShopHero>())
            {
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("XmasTree"), LeanLocalization.GetTranslationText("XmasTree_Drag_NotDecor"));
                return;
            }

            if(eventData.pointerDrag.GetComponent<ShopTokenDisplay>())
            {
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("XmasTree"), LeanLocalization.GetTranslationText("XmasTree_Drag_NotDecor"));
                return;
            }
        }
        else
        {
            // Prepends the number of layers still to go; with maxLayer 10 and actualLayer 7 the
            // difference is 3 and the text starts with 2.
            if((MapGlobalInfo.maxLayer - MapGlobalInfo.actualLayer) > 1)
            {
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("XmasTree"), (MapGlobalInfo.maxLayer - MapGlobalInfo.actualLayer - 1) + LeanLocalization.GetTranslationText("XmasTree_Default"));
                return;
            }
            else if(!slept)
            {
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("XmasTree"), LeanLocalization.GetTranslationText("XmasTree_SleepToGet"));
                return;
            }
            else
            {
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("XmasTree"), LeanLocalization.GetTranslationText("XmasTree_EndXmas"));
                return;
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance?.End();
    }

    public bool HotkeyCanReceive(GameObject selectedObject)
    {
        PartyItem item = selectedObject.GetComponent<PartyItem>();
        // Uses Unity's object truth test, so an item without ItemDataL is refused instead of
        // throwing.
        return item && (item.ItemDataL && item.ItemDataL.IsDecoration);
    }

    public void ShowTooltip()
    {
        // Positions the tooltip at the tree for controller use, then picks the same progress text
        // as hovering with nothing dragged.
        TooltipManager.SetControllerPosition(transform.position);
        if((MapGlobalInfo.maxLayer - MapGlobalInfo.actualLayer) > 1)
        {
            TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("XmasTree"), (MapGlobalInfo.maxLayer - MapGlobalInfo.actualLayer - 1) + LeanLocalization.GetTranslationText("XmasTree_Default"));
        }
        else if(!slept)
        {
            TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("XmasTree"), LeanLocalization.GetTranslationText("XmasTree_SleepToGet"));
        }
        else
        {
            TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("XmasTree"), LeanLocalization.GetTranslationText("XmasTree_EndXmas"));
        }
    }

    public void HideTooltip() => TooltipManager.Instance?.End();
}
