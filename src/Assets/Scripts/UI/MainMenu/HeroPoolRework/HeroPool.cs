/*
 * Drives the hero pool screen. Each time the component is enabled, it rebuilds one HeroCellPool
 * per hero from HeroDataManager, sorted into synergy groups, and wires controller navigation. Open
 * refreshes the unlocked heroes and shows the panel. Close copies the selected, non-locked heroes
 * into HeroDataManager.heroes and saves the removed list. RandomizePool and RandomizeSynergyPool
 * rewrite the selection through the cells' Select and Deselect, then call Close themselves.
 */
using Lean.Localization;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HeroPool : MonoBehaviour
{
    [SerializeField] private GameObject heroCell;
    [SerializeField] private GameObject panel;
    [SerializeField] private ScrollRect scrollRect;
    
    [SerializeField] private GameObject cellsPanel;
    /// <summary>
    /// Rebuilt on every OnEnable. Its order matches cell creation and is used for navigation and
    /// for randomizing.
    /// </summary>
    [SerializeField] public List<HeroCellPool> cells = new List<HeroCellPool>();
    [SerializeField] public TMP_Text title;
    [SerializeField] private Button continueButton;

    /// <summary>
    /// Optional; without it, OnEnable skips navigation wiring and the ScrollRect assignment.
    /// </summary>
    private ConnectSelectables connectSelectables;

    private void Awake()
    {
        connectSelectables = GetComponent<ConnectSelectables>();
    }

    private void OnEnable()
    {
        // Destroy takes effect at the end of the frame, so the old cells are also cleared from the
        // list right away.
        foreach (Transform child in cellsPanel.transform)
            Destroy(child.gameObject);
        cells.Clear();

        // Selected heroes come first, then removed ones. The sort below is stable, so this order
        // holds within each group.
        List<HeroDataRework> orderedheroes = new List<HeroDataRework>(HeroDataManager.Instance.possibleHeroes);
        orderedheroes.AddRange(HeroDataManager.Instance.removedHeroesPool);

        // Each key is true when the first synergy's name, lowercased with spaces removed, starts
        // with the given prefix. Descending order puts true first, so the chain yields the groups
        // in the listed order; for example, "Hot Hands" becomes "hothands" and sorts first. The
        // last two keys use the second synergy to order heroes within a group.
        foreach (HeroDataRework _hero in orderedheroes
            .OrderByDescending(_hero => _hero.HeroSynergies[0].Name.ToLower().Replace(" ", "").StartsWith("hothands"))
            .ThenByDescending(_hero => _hero.HeroSynergies[0].Name.ToLower().Replace(" ", "").StartsWith("strategist"))
            .ThenByDescending(_hero => _hero.HeroSynergies[0].Name.ToLower().Replace(" ", "").StartsWith("protagonist"))
            .ThenByDescending(_hero => _hero.HeroSynergies[0].Name.ToLower().Replace(" ", "").StartsWith("heavenly"))
            .ThenByDescending(_hero => _hero.HeroSynergies[0].Name.ToLower().Replace(" ", "").StartsWith("shadybusiness"))
            .ThenByDescending(_hero => _hero.HeroSynergies[0].Name.ToLower().Replace(" ", "").StartsWith("frenzy"))
            .ThenByDescending(_hero => _hero.HeroSynergies[0].Name.ToLower().Replace(" ", "").StartsWith("woodlander"))
            .ThenByDescending(_hero => _hero.HeroSynergies[0].Name.ToLower().Replace(" ", "").StartsWith("cold"))
            .ThenByDescending(_hero => _hero.HeroSynergies[0].Name.ToLower().Replace(" ", "").StartsWith("deep"))
            .ThenByDescending(_hero => _hero.HeroSynergies[0].Name.ToLower().Replace(" ", "").StartsWith("yokai"))
            .ThenByDescending(_hero => _hero.HeroSynergies[0].Name.ToLower().Replace(" ", "").StartsWith("mythic"))
            .ThenByDescending(_hero => _hero.HeroSynergies[1].Name.ToLower().Replace(" ", "").StartsWith("tough"))
            .ThenByDescending(_hero => _hero.HeroSynergies[1].Name.ToLower().Replace(" ", "").StartsWith("rusher"))
            .ToList())
        {
            // A hero is shown as selected unless it is in removedHeroesPool.
            AddHero(_hero, !HeroDataManager.Instance.removedHeroesPool.Contains(_hero), false);
        }
        // Locked heroes that are not in the pool get a locked, deselected cell after the sorted
        // ones.
        foreach (var hero in HeroDataManager.Instance.lockedHeroes)
        {
            if (!HeroDataManager.Instance.possibleHeroes.Contains(hero))
                AddHero(hero, false, true);
        }   

        int selectedSize = 0;
        cells.ForEach(x => { if (x.selected) selectedSize++; });

        title.text = $"{LeanLocalization.GetTranslationText("Shop Heroes")} ({selectedSize}/{HeroDataManager.Instance.minimumHeroesInThePool})";

        if (!connectSelectables)
            return;

        // Focused cells scroll this ScrollRect in OnSelect.
        cells.ForEach(x => x.ScrollRect = scrollRect);
        
        (Selectable firstNavigation, Selectable lastNavigation) = connectSelectables.Connect(cells.Select(x => x.GetComponentInChildren<Selectable>()).ToList(), 6);

        // Navigation is a struct, so it is copied, edited and assigned back. Up from the continue
        // button goes to the first connected selectable and Down goes to the last.
        var navigation = continueButton.navigation;

        navigation.selectOnUp = firstNavigation;
        navigation.selectOnDown = lastNavigation;

        continueButton.navigation = navigation;
    }

    public void Open() 
    {
        // Refreshes which heroes are locked before the panel is shown and its lists are read.
        HeroDataManager.Instance.CheckUnlockedHeroes();

        panel.SetActive(true);
    }

    public void Close() 
    {
        // Rebuilds heroes from possibleHeroes, dropping locked ones, and then saves the removed
        // list.
        HeroDataManager.Instance.heroes.Clear();
        foreach (HeroDataRework _hero in HeroDataManager.Instance.possibleHeroes)
        {
            if (!HeroDataManager.Instance.lockedHeroes.Contains(_hero))
                HeroDataManager.Instance.heroes.Add(_hero);
        }

        panel.SetActive(false);

        HeroDataManager.Instance.SaveRemovedHeroes();
    }

    public void AddHero(HeroDataRework _hero, bool _selected, bool _locked)
    {
        var tempCell = Instantiate(heroCell, cellsPanel.transform);

        var tempCellPool = tempCell.GetComponentInChildren<HeroCellPool>();
        // Setup must run before Select or Deselect, because they read the cell's data.
        tempCellPool.Setup(_hero, _locked);
         
        if (_selected)
            tempCellPool.Select();
        else
            tempCellPool.Deselect();

        tempCellPool.pool = this;
        cells.Add(tempCellPool);
    }

    public void RandomizePool()
    {
        Open();
        // Index list for visiting the cells in random order. Each pass draws a remaining index and
        // removes it, so every cell is visited once.
        List<int> uniqueIndexs = new List<int>();
        for(int x = 0; x < cells.Count; x++)
        {
            uniqueIndexs.Add(x);
        }

        // The first cells of this count that are drawn and unlocked get selected, and the rest get
        // deselected; locked cells do not use up the count. For example, with 5 cells, a minimum
        // of 3 and one locked cell, 3 of the 4 unlocked cells are selected.
        int positiveRandoms = HeroDataManager.Instance.minimumHeroesInThePool;

        int rngPos = 0;
        foreach (HeroCellPool cell in cells)
        {
            rngPos = uniqueIndexs[UnityEngine.Random.Range(0, uniqueIndexs.Count)];
            var tmpCell = cells[rngPos];

            if (!tmpCell.lockedHero) 
            {
                if (positiveRandoms > 0)
                {
                    tmpCell.Select();
                }
                else
                {
                    tmpCell.Deselect();
                }
                positiveRandoms--;
            }
            uniqueIndexs.Remove(rngPos);

        }

        // Refreshes once after all changes; Close then stores the result.
        if (cells.Count > 0)
            cells[0].UpdateShopPool();

        Close();
    }

    public void RandomizeSynergyPool()
    {
        Open();
        // Collects the distinct first synergies of all cells.
        HashSet<SynergyData> symbols = new HashSet<SynergyData>();

        foreach (HeroCellPool cell in cells)
        {
            symbols.Add(cell.data.HeroSynergies[0]);
        }

        // Starts from no selection, then adds whole synergy groups.
        cells.ForEach(x => x.Deselect());

        int count = 0;
        // Each pass draws a synergy not drawn before and selects every unlocked cell that has it
        // in either slot, so count can overshoot. For example, with a minimum of 10 and groups of
        // 4, three draws select 12 heroes.
        while(count < HeroDataManager.Instance.minimumHeroesInThePool)
        {
            SynergyData synergy = symbols.Random();
            symbols.Remove(synergy);
            cells.FindAll(x => x.data.HeroSynergies.Contains(synergy))
                .ForEach(x => { if (!x.lockedHero) { count++; x.Select(); } });
        }

        if (cells.Count > 0)
            cells[0].UpdateShopPool();

        Close();
    }

}
