/*
 * Displays the party hero at Index in PartyData.HeroesRework, with its image, tier and item panel,
 * and reacts to its hero cell. A swap in the cell writes the new hero back into that party slot
 * and reloads the display. Dropped tokens of a matching synergy raise the hero's tokens or level
 * and are taken from ShopTokenPanel. Item changes from the item panel are written into the hero by
 * slot index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopHeroContainer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] Image heroImage;
    [SerializeField] ShopHeroTier heroTier;
    [SerializeField] ShopHeroItems heroItems;
    [SerializeField] ShopHeroCell heroCell;

    public int Index;

    public ShopPartyCellOwner PartyOwner;

    private HeroDataRework heroData;

    void Start()
    {
        print("DEPRECATED??");
        heroData = PartyData.Instance.HeroesRework[Index];
        heroCell.CellIndex = Index;
        heroCell.SetData(heroData);
        heroCell.OnCellChanged += HeroChange;
        heroCell.OnReceiveItem += ReceivingItem;
        heroCell.OnReceiveToken += ReceivingToken;
        heroItems.OnItemsChanged += ItemChanged;

        LoadHero(heroData);
    }

    void HeroChange(ShopBaseCell a)
    {
        heroItems.OnItemsChanged -= ItemChanged;
        PartyData.Instance.HeroesRework[Index] = (HeroDataRework)heroCell.ShopData;
        LoadHero((HeroDataRework)heroCell.ShopData);
        heroItems.OnItemsChanged += ItemChanged;
    }

    public void LoadHero(HeroDataRework newHero)
    {
        heroData = newHero;

        // An empty slot hides the image and clears the tier and item display.
        if (!heroData)
        {
            heroImage.color = Color.clear;
            heroTier.Clear();
            heroItems.Clear();
            return;
        }

        // The hero object is parented under PartyData, moving it out of wherever it was created,
        // such as ShopData's children.
        heroData.transform.SetParent(PartyData.Instance.transform);
        heroImage.sprite = heroData.Sprite;
        heroImage.color = Color.white;

        heroTier.SetUp(heroData.GetTotalLevel(), heroData.GetTotalMaxLevel(), heroData.TokensForNextLevel, heroData.Tokens);
    }

    private void ItemChanged(ItemData item, int index)
    {
        heroData.SetItemInIndex(item, index);
    }

    void ReceivingItem(ShopItemCell incomingCell)
    {
        if (!heroData) return;
    }

    void ReceivingToken(SynergyData synergy, int amount)
    {
        if (!heroData) return;

        // Tokens are ignored for heroes without that synergy or already at max level, and the
        // panel keeps them.
        if (heroData.HeroSynergies.Find(a => a == synergy) == null) return;
        if (heroData.IsMaxLevel()) return;

        var currentToken = heroData.Tokens;
        var tokensToUpgrade = heroData.TokensForNextLevel - currentToken;
        print("DEPRECATED??");

        // Only the tokens needed to level up are taken. With TokensForNextLevel 3 and Tokens 1,
        // two are needed. Dropping 5 levels the hero up, resets Tokens to 0 and takes 2, leaving 3
        // in the panel. Dropping 1 sets Tokens to 2 and takes 1.
        if (amount >= tokensToUpgrade)
        {
            heroData.Tokens = 0;
            heroData.Level++;
            ShopTokenPanel.Instance.TakeTokens((synergy, tokensToUpgrade));
            heroTier.LevelUp();

            AchievementManager.Instance.TriggerHeroLevelUp(heroData);
        }
        else
        {
            heroData.Tokens += amount;
            ShopTokenPanel.Instance.TakeTokens((synergy, amount));
            heroTier.GainTokens();
        }

        // The tier display is rebuilt after either branch so its icons match the new level and
        // token count.
        heroTier.SetUp(heroData.GetTotalLevel(), heroData.GetTotalMaxLevel(), heroData.TokensForNextLevel, heroData.Tokens);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The item panel fades in on hover only when a hero is present.
        if (heroData)
            heroItems.Fader(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (heroData)
            heroItems.Fader(false);
    }
}
