/*
 * Seller of heroes in the shop. FirstShop fills the cells when the scene starts, either restoring
 * the heroes kept in ShopData's LockedHeroes list or rolling new random ones; a starting shop
 * instead builds its own cells from HeroDataManager's possible heroes, orders them by tags and
 * links their gamepad navigation. MakeTrade sells a hero for 3 gold into an empty target cell, and
 * Reroll and GoldenReroll put a new random hero into each cell. Each offered hero is instantiated
 * under ShopData's transform and added to heroesRef.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ShopSellerHeroes : ShopBaseCellOwner
{
    [SerializeField] public List<ShopHero> cells = new List<ShopHero>();

    [SerializeField] private ShopBaseCell sellPointRef;

    [SerializeField] private ShopHero shopHeroRef;

    [SerializeField] private bool startingShop;

    [SerializeField] private bool showAllHeroes;

    [SerializeField] private GridLayoutGroup grid;

    private ShopSellerHeroesOrderSellector shopSellerHeroesOrder;

    private List<HeroDataRework> heroesRef = new List<HeroDataRework>();

    private void Awake()
    {
        heroesRef = ShopData.Instance.LockedHeroes;

        shopSellerHeroesOrder = transform.GetComponent<ShopSellerHeroesOrderSellector>();
    }

    private void Start()
    {
        if (startingShop)
        {
            HeroDataManager.Instance.CheckUnlockedHeroes();
        }
    }

    public override void MakeTrade(ShopBaseCell myCell, ShopBaseCell targetCell)
    {
        // An occupied target refuses the trade.
        if ((HeroDataRework)targetCell.ShopData)
        {
            AudioMenuOpener.Play(Data.SoundType.BadClick);
            return;
        }

        HeroDataRework heroSelected = (HeroDataRework)myCell.ShopData;
        int costOfHero = 3;

        int discount = 0;
        if (targetCell == sellPointRef)
        {
            // At the sell point the gold check needs 2 instead of 3.
            discount = 1;
        }

        if (ShopData.Instance.Gold < costOfHero - discount)
        {
            AudioMenuOpener.Play(Data.SoundType.BadClick);
            return;
        }

        AudioMenuOpener.Play(Data.SoundType.MarketTrade);

        ShopData.Instance.ChangeGold(-costOfHero, true);
        targetCell.SetData(heroSelected);
        myCell.SetData(null);
        // A bought hero leaves the stored offer list, so it is not restored next time.
        heroesRef.Remove(heroSelected);

        // Only a hero placed in the party counts for synergies.
        if (targetCell != sellPointRef)
        {
            Synergies.SynergyManager.Instance.AddHero(heroSelected);
        }

        WickedSaveManager.Instance.SaveAll();
    }

    public void FirstShop()
    {
        // When zone 1's status is non-zero, the starting shop lists every possible hero.
        if((int)ZonesManager.Instance.ZonesData[1].Status != 0) showAllHeroes = true;
        if (startingShop)
        {
            StartingShopMethod();
            return;
        }
        
        int i = 0;
        // Saved, locked or non-refreshable shops restore stored heroes into the first cells in
        // order; i carries on from there.
        if (ShopData.Instance.ShopSave || ShopData.Instance.Locked || !ShopData.Instance.CanRefreshShop)
        {
            for (; i < heroesRef.Count && i < cells.Count; i++)
            {
                cells[i].SetHero(heroesRef[i]);
            }
        }
        else
        {
            // Otherwise the old hero objects are destroyed and the list emptied before new rolls.
            heroesRef.ForEach(x => Destroy(x.gameObject));
            heroesRef.Clear();
        }

        // Fills the remaining cells. Example: 5 cells, locked with 2 stored heroes: cells 0-1 are
        // restored; cells 2-4 get new heroes only if the shop is unsaved and refreshable, else
        // they show as sold.
        for (; i < cells.Count; i++)
        {
            if (!ShopData.Instance.ShopSave && ShopData.Instance.CanRefreshShop)
            {
                HeroDataRework hero = Instantiate(HeroDataManager.Instance.heroes.Random(), ShopData.Instance.transform);
                hero.SetMaxLoopLevel();
                heroesRef.Add(hero);
                cells[i].SetHero(hero);
            }
            else
                cells[i].SetSold();
        }

        // startingShop returned earlier, so here this returns an empty list without reordering.
        OrderHeroPool();
    }


    private void StartingShopMethod()
    {
        List<HeroDataRework> possibleHeroes = HeroDataManager.Instance.possibleHeroes;
        foreach (ShopHero cell in cells)
        {
            // The starting shop discards scene cells and creates its own from shopHeroRef.
            Destroy(cell.gameObject);
        }
        cells.Clear();
        ShopData.Instance.ClearData(true);

        if (showAllHeroes)
        {
            // Show-all mode uses a two-column constraint and one cell per possible hero, in list
            // order.
            if (grid) grid.constraintCount = 2;
            for (int i = 0; i < possibleHeroes.Count; i++)
            {
                HeroDataRework hero = Instantiate(possibleHeroes[i], ShopData.Instance.transform);
                heroesRef.Add(hero);
                ShopHero heroCell = Instantiate(shopHeroRef, transform);
                heroCell.gameObject.SetActive(true);
                cells.Add(heroCell);
                cells[i].SetHero(hero);
            }
            
            List<ShopHero> _s = OrderHeroPool();

            if (shopSellerHeroesOrder) shopSellerHeroesOrder.ConnectHeroSelectables(_s, grid.constraintCount);

            return;
        }

        List<int> randNums = new List<int>();
        int splitPoint = possibleHeroes.Count;

        if (grid) grid.constraintCount = 1;
        // Picks three distinct indices; after 100 tries duplicates are accepted so the loop ends.
        // Example: with 2 possible heroes, two distinct picks come quickly, then repeats are
        // refused until emergency drops below 0.
        int emergency = 100;
        while (randNums.Count < 3)
        {
            emergency--;
            int rand = Random.Range(0, splitPoint);
            if (!randNums.Contains(rand) || emergency < 0)
            {
                randNums.Add(rand);
            }
        }

        for (int i = 0; i < randNums.Count; i++)
        {
            int selectedHero = randNums[i];
            HeroDataRework hero = Instantiate(possibleHeroes[selectedHero], ShopData.Instance.transform);
            heroesRef.Add(hero);
            ShopHero heroCell = Instantiate(shopHeroRef, transform);
            heroCell.gameObject.SetActive(true);
            cells.Add(heroCell);
            // Each created cell gets its Image component switched on.
            cells[i].GetComponent<Image>().enabled = true;
            cells[i].SetHero(hero);
        }

        List<ShopHero> _shopHeroes = OrderHeroPool();
        if (shopSellerHeroesOrder) shopSellerHeroesOrder.ConnectHeroSelectables(_shopHeroes, grid.constraintCount);
    }

    public void Reroll()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            // Adds to heroesRef without removing anything; RerollDirect clears ShopData first.
            HeroDataRework hero = Instantiate(HeroDataManager.Instance.heroes.Random(), ShopData.Instance.transform);
            hero.SetMaxLoopLevel();
            heroesRef.Add(hero);
            cells[i].SetHero(hero);
        }
    }
    public void GoldenReroll()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            HeroDataRework hero = Instantiate(HeroDataManager.Instance.heroes.Random(), ShopData.Instance.transform);
            hero.SetMaxLoopLevel();
            // Four Add5XP calls give each golden hero extra experience.
            hero.Add5XP();
            hero.Add5XP();
            hero.Add5XP();
            hero.Add5XP();
            heroesRef.Add(hero);
            cells[i].SetHero(hero);
        }
    }

    public List<ShopHero> OrderHeroPool()
    {
        if (!startingShop)
        {
            return new List<ShopHero>();
        }
        // OrderBy puts false before true and is stable, so heroes lacking hothands come first,
        // ties broken by the next tag. The synergy keys read HeroSynergies[1], so each hero needs
        // at least two synergies.
        List<ShopHero> _pool = cells.OrderBy(_hero => _hero.HeroDataL.GetComponent<EntityController>().Tags.Contains("hothands"))
                                    .ThenBy(_hero => _hero.HeroDataL.GetComponent<EntityController>().Tags.Contains("strategist"))
                                    .ThenBy(_hero => _hero.HeroDataL.GetComponent<EntityController>().Tags.Contains("protagonist"))
                                    .ThenBy(_hero => _hero.HeroDataL.GetComponent<EntityController>().Tags.Contains("heavenly"))
                                    .ThenBy(_hero => _hero.HeroDataL.GetComponent<EntityController>().Tags.Contains("shadybusiness"))
                                    .ThenBy(_hero => _hero.HeroDataL.GetComponent<EntityController>().Tags.Contains("frenzy"))
                                    .ThenBy(_hero => _hero.HeroDataL.GetComponent<EntityController>().Tags.Contains("woodlander"))
                                    .ThenBy(_hero => _hero.HeroDataL.GetComponent<EntityController>().Tags.Contains("cold"))
                                    .ThenBy(_hero => _hero.HeroDataL.GetComponent<EntityController>().Tags.Contains("deep"))
                                    .ThenBy(_hero => _hero.HeroDataL.GetComponent<EntityController>().Tags.Contains("yokai"))
                                    .ThenBy(_hero => _hero.HeroDataL.GetComponent<EntityController>().Tags.Contains("mythic"))
                                    .ThenBy(_hero => (_hero.HeroDataL.HeroSynergies[1].Name.ToLower().Replace(" ", "")).StartsWith("tough"))
                                    .ThenBy(_hero => (_hero.HeroDataL.HeroSynergies[1].Name.ToLower().Replace(" ", "")).StartsWith("rusher"))                                    
                                    .ToList();
        // Each call moves a cell to the top, so the final sibling order is the reverse of _pool.
        // Example: pool A, B, C ends as C, B, A, putting tagged heroes first on screen.
        foreach(ShopHero aux in _pool)
        {
            aux.gameObject.transform.SetAsFirstSibling();
        }
        
        return _pool;
    }
}
