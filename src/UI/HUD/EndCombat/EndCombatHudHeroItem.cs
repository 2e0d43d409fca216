/*
 * Drives one item slot of a hero on the end-of-combat screen. It has three display states: a held
 * item with its refine level, a default placeholder, or an empty slot that shows the background
 * sprite. Hovering shows an item tooltip, a locked-slot tooltip or nothing, depending on which
 * setter ran last. The hero tooltip trigger found on enable supplies the attribute controller
 * passed to item tooltips.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Lean.Localization;
using UnityEngine.UI;

public class EndCombatHudHeroItem : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    Image itemImage;
    [SerializeField]
    Image itemImageBg;
    [SerializeField]
    Sprite defaultItemSprite;    
    [SerializeField]
    int index;
    [SerializeField]
    TMP_Text refine;

    /// <summary>
    /// Null means there is no item to describe; together with isEmpty it selects the tooltip
    /// branch.
    /// </summary>
    ItemData ItemDataL = null;
    bool isEmpty = false;

    SimpleTooltipTriggerHeroRuntime heroRef;
    void OnEnable()
    {
        // Searches below the grandparent, so the slot must sit two levels under an object whose
        // hierarchy holds the hero's tooltip trigger. If none is found, heroRef stays null and
        // item tooltips get no attribute controller.
        heroRef = transform.parent.parent.GetComponentInChildren<SimpleTooltipTriggerHeroRuntime>();
    }
    #region Setters
    public void SwapItemImage(Sprite _targetItemImage)
    {
        if (_targetItemImage != null)
        {
            itemImage.sprite = _targetItemImage;
        }
        else
        {
            // Unlike the other sprite setters, a null sprite hides the image object instead of
            // using defaultItemSprite.
            itemImage.gameObject.SetActive(false);
        }
    }

    public void SetItemData(ItemData _item)
    {
        ItemDataL = _item;
        // A refine of 0 or less hides the label; a refine of 2 shows "+2" in the rarity color.
        if(_item.Refine > 0)
        {
            refine.enabled = true;
            refine.text = "+" + _item.Refine;
            refine.color = ItemManager.Instance.RarityStringToColor(ItemDataL.Rarity);
        }
        else
        {
            refine.enabled = false;
        }
    }
    public void SetItemDefault()
    {
        // Keeps isEmpty false, so a slot without item data shows the locked-slot tooltip.
        // ItemDataL is not cleared here.
        isEmpty = false;
        itemImage.sprite = defaultItemSprite;
        refine.text = "";
    }
    public void SetItemNoone()
    {
        // Marks the slot empty and drops the item data, so hovering shows no tooltip at all.
        isEmpty = true;
        ItemDataL = null;
        itemImage.sprite = itemImageBg.sprite;
        refine.text = "";
    }

    public void SetItemBg(Sprite _sprite)
    {
        itemImageBg.sprite = _sprite;
    }

    #endregion
    public int GetIndex()
    {
        return index;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        string fliped_description = "";

        // Item data wins first, then a non-empty slot counts as locked, and an empty slot shows
        // nothing.
        if (ItemDataL)
        {            
            AttributeController atkController = null;
            if (heroRef)
            {
                atkController = heroRef.GetAttributeController;
            }

            string refineText = "";
            if (ItemDataL.Refine > 0)
            {
                refineText = " +" + ItemDataL.Refine;
            }

            fliped_description = ItemDataL.DescriptionText;

            // The title is the localized "itemTitle_<Name>" plus " +N" when refined, tinted by
            // rarity; the body uses the key "itemDesc_<Name>".
            TooltipManager.Instance?.SetUpTooltipItem(ItemDataL,
                "" + new ColoredText(LeanLocalization.GetTranslationText("itemTitle_" + ItemDataL.Name) +
                refineText,
                ItemManager.Instance.RarityStringToColor(ItemDataL.Rarity)),
                "",
                fliped_description,
                LeanLocalization.GetTranslationText("itemDesc_" + ItemDataL.Name), atkController);
        }
        else if(!isEmpty)
        {
            fliped_description = LeanLocalization.GetTranslationText("LevelUpToUnlockSlot");


            TooltipManager.Instance?.SetUp("" + new ColoredText(LeanLocalization.GetTranslationText("LOCKED SLOT") ?? "",
                ColorManager.Instance.GetKeyColor("gold")), "", "", fliped_description);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance?.End();
    }

    public void OnDrop(PointerEventData eventData)
    {
    }
}
