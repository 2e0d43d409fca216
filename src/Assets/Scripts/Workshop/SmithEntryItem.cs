/*
 * The smith's input slot: a PartyItem whose drop filter accepts only basic, non-consumable items
 * below max level, with max-level items also allowed when the CreativeMode preference is 1.
 * Dropped shop tokens are forwarded to the SmithController. Hovering while dragging shows a
 * red-marked tooltip that says why an item would be refused, and hovering an empty slot hands the
 * event to the smith controller.
 */
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;

public class SmithEntryItem : PartyItem
{
    [SerializeField]
    private SmithController smithController;

    public override bool FilterInteraction(GameObject pointerDrag)
    {
        if (Locked || CantReceive)
        {
            AudioMenuOpener.Play(Data.SoundType.Anprr);
            return false;
        }
        if (pointerDrag.TryGetComponent<PartyItem>(out var component))
        {
            ItemData itemDataL = component.ItemDataL;
            // Refuses silently, without the error sound, when the dragged slot is empty or its
            // item is not basic, is consumable, or is at max level outside creative mode.
            if (!itemDataL || !itemDataL.IsBasic || itemDataL.IsConsumable || (itemDataL.IsMaxLevel() && PlayerPrefs.GetInt("CreativeMode") != 1))
            {
                return false;
            }
            return SwapItem(component);
        }
        if (pointerDrag.TryGetComponent<ShopItem>(out var component2))
        {
            ItemData itemDataL2 = component2.ItemDataL;
            if (!itemDataL2 || !itemDataL2.IsBasic || itemDataL2.IsConsumable || (itemDataL2.IsMaxLevel() && PlayerPrefs.GetInt("CreativeMode") != 1))
            {
                return false;
            }
            return BuyItem(component2);
        }
        // Shop tokens skip the item path and go to the smith controller, whose result decides
        // whether the drop succeeds.
        if (pointerDrag.TryGetComponent<ShopTokenDisplay>(out var _))
        {
            return smithController.ReceiveShopObject(pointerDrag);
        }
        AudioMenuOpener.Play(Data.SoundType.Anprr);
        return false;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        // Unlike the base class, the hover sound plays even when the slot is empty.
        AudioMenuOpener.Play(Data.SoundType.TeamIn);
        if (ItemDataL == null && !eventData.dragging)
        {
            smithController.OnPointerEnter(eventData);
            return;
        }
        if (!eventData.dragging)
        {
            if (ItemDataL != null)
            {
                ShowItemTooltip();
            }
            return;
        }
        PartyItem component = eventData.pointerDrag.GetComponent<PartyItem>();
        ShopItem component2 = eventData.pointerDrag.GetComponent<ShopItem>();
        if (!component && !component2)
        {
            return;
        }
        // If the dragged object has both components, the PartyItem's item is used.
        ItemData itemData = ((!component) ? component2.ItemDataL : component.ItemDataL);
        if (!itemData)
        {
            return;
        }
        if (!itemData.IsBasic || itemData.IsConsumable)
        {
            TooltipManager.Instance?.SetUp(RedX(LeanLocalization.GetTranslationText("The Smith")), LeanLocalization.GetTranslationText("OnlyBasicItem"), "", "");
        }
        else if (itemData.IsMaxLevel() && PlayerPrefs.GetInt("CreativeMode") != 1)
        {
            TooltipManager.Instance?.SetUp(RedX(LeanLocalization.GetTranslationText("The Smith")), LeanLocalization.GetTranslationText("SmithMaxRefinement"), "", "");
        }
    }

    /// <summary>
    /// Wraps text in red markers: The Smith becomes X The Smith X, with both X marks colored red.
    /// </summary>
    private string RedX(string original)
    {
        return (string)new ColoredText("X ", Color.red) + original + (string)new ColoredText(" X", Color.red);
    }
}
