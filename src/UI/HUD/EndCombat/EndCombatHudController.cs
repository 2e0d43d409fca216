using UnityEngine;
using Lean.Localization;
using BRAVETOR.Levels;

/*
    The screen shown when a combat ends: its title (victory, defeat or end of the run),
    the rewards given to the player, one per pivot of the income control, and the continue
    (or, when the run is won, going on to the next loop).
*/

public class EndCombatHudController : MonoBehaviour
{
    [SerializeField]
    GameObject victoryTitle;
    [SerializeField]
    GameObject defeatTitle;
    [SerializeField]
    GameObject endGameTitle;
    [SerializeField]
    EndCombatHudIncomeControl incomeControl;
    [SerializeField]
    GameObject goldIncomePrefab;
    [SerializeField]
    GameObject itemIncomePrefab;
    [SerializeField]
    GameObject trophyIncomePrefab;
    // One entry per ProgressManager.lastTrophyTo (0 red, 1 blue, 2 draw)
    [SerializeField]
    Sprite[] trophySprites;
    [SerializeField]
    string[] trophyTitles;
    [SerializeField]
    string[] trophyDescriptions;
    [SerializeField]
    string[] trophyFlavors;

    int incomeIndex = 0;

    public void Setup()
    {
        incomeIndex = 0;
        victoryTitle.SetActive(false);
        defeatTitle.SetActive(false);
        endGameTitle.SetActive(false);
    }

    public void SetTitleAsVictory()
    {
        victoryTitle.SetActive(true);
    }

    public void SetTitleAsDefeat()
    {
        defeatTitle.SetActive(true);
    }

    public void SetTitleAsEndGame()
    {
        endGameTitle.SetActive(true);
    }

    public void SetIncomeGold(int _gold)
    {
        EndCombatHudGoldIncome goldIncome = AddIncome(goldIncomePrefab)?.GetComponent<EndCombatHudGoldIncome>();
        if (!goldIncome)
        {
            return;
        }

        goldIncome.SetSource(LeanLocalization.GetTranslationText("Level Gold"));
        goldIncome.SetGold(_gold);
        goldIncome.SetGoldTotal(ShopData.Instance.Gold);
    }

    public void SetIncomeGoldFromItem(int _gold, Sprite _itemSprite, string _itemName)
    {
        EndCombatHudGoldIncome goldIncome = AddIncome(goldIncomePrefab)?.GetComponent<EndCombatHudGoldIncome>();
        if (!goldIncome)
        {
            return;
        }

        goldIncome.SetSource(LeanLocalization.GetTranslationText("itemTitle_" + _itemName));
        goldIncome.SwapGoldSprite(_itemSprite);
        goldIncome.SetGold(_gold);
        goldIncome.SetGoldTotal(ShopData.Instance.Gold);
    }

    public void SetIncomeItem(ItemData _item)
    {
        EndCombatHudItemIncome itemIncome = AddIncome(itemIncomePrefab)?.GetComponent<EndCombatHudItemIncome>();
        if (!itemIncome)
        {
            return;
        }

        string rarity = _item.Rarity;
        itemIncome.colorCode = "#" + ColorUtility.ToHtmlStringRGB(ItemManager.Instance.RarityStringToColor(rarity));
        itemIncome.SetItemData(_item);
        string refineText = "";
        if (_item.Refine > 0)
        {
            refineText = " +" + _item.Refine;
        }

        itemIncome.SetName(LeanLocalization.GetTranslationText("itemTitle_" + _item.Name) + refineText);
        itemIncome.SwapItemSprite(_item.Sprite, ItemManager.Instance.RarityStringToSpriteBorder(rarity));
    }

    public void SetIncomeTrophy(int _trophy)
    {
        if (_trophy < 0 || _trophy >= trophySprites.Length)
        {
            return;
        }

        EndCombatHudTrophyIncome trophyIncome = AddIncome(trophyIncomePrefab)?.GetComponent<EndCombatHudTrophyIncome>();
        if (!trophyIncome)
        {
            return;
        }

        trophyIncome.SwapTrophySprite(trophySprites[_trophy]);
        trophyIncome.SetName(LeanLocalization.GetTranslationText(trophyTitles[_trophy]));
        trophyIncome.SetTokenTooltip(trophyTitles[_trophy], trophyDescriptions[_trophy], trophyFlavors[_trophy]);
    }

    // The continue button: leaves the combat as it ended
    public void Continue()
    {
        CombatManager.Instance.LevelComplete(CombatManager.Instance.CombatVictory);
    }

    // Going on once the run is won (the end game title): the next zone's second act, one loop further, from the shop
    public void Loop()
    {
        MapProgress.Instance.mapStructure = null;
        MapGlobalInfo.PrepareLoop(MapGlobalInfo.currentLoop + 1);
        CombatManager.Instance.LevelLoop();
    }

    private GameObject AddIncome(GameObject _incomePrefab)
    {
        return incomeControl.SetIncome(_incomePrefab, incomeIndex++);
    }
}
