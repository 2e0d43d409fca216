/*
 * Applies a hero's level, loop-level, item and party attribute changes to its AttributeController,
 * and tracks whether the hero is in the shop or at a party position. Awake subscribes to
 * loop-level changes. Start applies the starting level before subscribing to level and item
 * changes. EnterParty applies party items, subscribes to party attribute changes and forwards the
 * call to registered children such as pets. SetPosition swaps the position tag, unequipping items
 * before and re-equipping them after.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Sets the Behaviour of a particular Hero Data depending of the Shop or party. Note that the stat operations go between the Level, Item modifiers and stuff like that.
/// </summary>
public class TooltipAttributeOperator : MonoBehaviour, IEnterParty
{
    /// <summary>
    /// Children add themselves during their own Awake and receive EnterParty with the same isLoad
    /// flag.
    /// </summary>
    public List<IEnterParty> tooltipChildren = new List<IEnterParty>();
    public ShopHero CurrentShopHero;
    public PartyHero CurrentPartyHero;
    public System.Action<PartyHero> OnPartyHeroChange;
    public System.Action<PartyHero> OnSetSold;
    /// <summary>
    /// When set, Start skips the starting armor bonus.
    /// </summary>
    public bool DontLoadArmor = false;
    /// <summary>
    /// When set, SetPosition skips unequipping and re-equipping items. SetPosition clears the flag
    /// on every non-null call.
    /// </summary>
    public bool IsLoading = false;
    private EntityController entityController;
    private AttributeController attributeController;
    private HeroDataRework heroData;
    private int currentPosition = -1;

    /// <summary>
    /// Static, so it is shared by every hero. Each loop level adds all four values once.
    /// </summary>
    public static List<AttKeyValue> LoopStats = new List<AttKeyValue>{
        new AttKeyValue("armor", new AttributeValue(1)),
        new AttKeyValue("hp", new AttributeValue(10)), 
        new AttKeyValue("ap", new AttributeValue(4)),
        new AttKeyValue("ad", new AttributeValue(4))
    };

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        heroData = gameObject.GetComponentPlugged<HeroDataRework>();
        heroData.OnLoopLevelChange += OnLoopLevelChange;
    }

    private void Start()
    {
        attributeController.SetLevel(heroData.Level - 1);
        // Example: at Level 3, SetLevel(2) runs and 2 armor is added. Each later level-up adds one
        // more armor in OnLevelChange.
        if (!DontLoadArmor) attributeController.AddAttributeValue("armor", new AttributeValue(heroData.Level - 1));
        heroData.OnLevelChange += OnLevelChange;
        heroData.OnItemChange += OnItemChange;
    }

    private void OnDestroy()
    {
        if (ItemManager.Instance != null) ItemManager.Instance.OnPartyAttributeChange -= OnPartyAttributeChange;
    }

    public void EnterParty(bool isLoad = false)
    {
        if (!isLoad) ItemManager.Instance.ReceivePartyItems(entityController);
        // Unsubscribing first keeps a single handler across repeated EnterParty calls.
        ItemManager.Instance.OnPartyAttributeChange -= OnPartyAttributeChange;
        ItemManager.Instance.OnPartyAttributeChange += OnPartyAttributeChange;
        foreach (var tc in tooltipChildren)
        {
            tc.EnterParty(isLoad);
        }
    }

    public void SetShop(ShopHero shopHero)
    {
        CurrentShopHero = shopHero;
    }

    public void SetPosition(PartyHero partyHero)
    {
        if (partyHero == null) return;
        CurrentPartyHero = partyHero;
        CurrentShopHero = null;
        var index = partyHero.Index;

        // Items are unequipped under the old tag before it changes.
        if (!IsLoading)
        {
            foreach (var itemData in heroData.Items)
            {
                if (itemData != null)
                    itemData.EquipItem(entityController, true);
            }
        }

        // A currentPosition of -1 means no position tag has been added yet.
        if (currentPosition != -1) entityController.Tags.Remove(GetPositionTag(currentPosition));
        var positionTag = GetPositionTag(index);
        // Indices outside 0 to 3 get no tag. In that case currentPosition keeps the previous
        // index, even though its tag was just removed.
        if (positionTag != "")
        {
            entityController.Tags.Add(positionTag);
            currentPosition = index;
        }

        // Items are equipped again under the new tag.
        if (!IsLoading)
        {
            foreach (var itemData in heroData.Items)
            {
                if (itemData != null)
                    itemData.EquipItem(entityController);
            }
        }
        IsLoading = false;
        OnPartyHeroChange?.Invoke(partyHero);
    }

    public void SetSold(PartyHero partyHero)
    {
        OnSetSold?.Invoke(partyHero);
    }


    private string GetPositionTag(int position)
    {
        switch (position)
        {
            case 0:
                return "front";
            case 1:
                return "left";
            case 2:
                return "back";
            case 3:
                return "right";
            default:
                return "";
        }
    }

    private void OnLevelChange(int level)
    {
        attributeController.SetLevel(level - 1);
        // This one armor per level matches the Level minus one armor that Start adds.
        attributeController.AddAttributeValue("armor", new AttributeValue(1));
    }

    private void OnLoopLevelChange(int loopLevel)
    {
        // The loopLevel argument is not used; each event adds one loop's worth of stats.
        LoopStats.ForEach(x => {
            attributeController.AddAttributeValue(x.Key, x.Value);
        });
    }

    private void OnItemChange(ItemData newItem, ItemData oldItem)
    {
        // Either item may be null, as when a slot was or becomes empty.
        if (newItem) newItem.EquipItem(entityController);
        if (oldItem) oldItem.EquipItem(entityController, true);
    }

    private void OnPartyAttributeChange(string key, AttributeValue value, bool removing)
    {
        if (removing) attributeController.RemoveAttributeValue(key, value);
        else attributeController.AddAttributeValue(key, value);
    }
}
