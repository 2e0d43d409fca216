/*
 * Keeps run statistics in a scene-persistent singleton. partyData holds five HeroPermanence slots,
 * one per party position. StartLevel fills the slots from PartyData. The Add and Set methods
 * update a slot's damage, heal and perk values, and the running totals, during play. EndLevel
 * copies each hero's perkCounter back into heroesData and resets the slots and totals. heroesData
 * keeps one entry per hero seen. Its perkCounter carries over between levels through StartLevel
 * and EndLevel. GetMVPList ranks the current slots by combined numbers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProgressManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake; later instances destroy their own GameObject.
    /// </summary>
    public static ProgressManager Instance;

    public List<HeroDataRework> heroesSaved;

    public List<HeroPermanence> heroesData;

    public List<HeroPermanence> partyData;

    public List<Sprite> lastPartySprites;

    /// <summary>
    /// These totals start at 1. EndLevel and RecalculateDamageBars set them to 0.
    /// </summary>
    public float totalDamageDelt = 1;
    public float totalDamageTaken = 1;
    public float totalHeal = 1;

    public int lastTrophyTo = -1;

    public bool playUnlockAnimation;

    public float bossFightDuration = 0;

    public void Awake()
    {
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        // Creates the five slots that StartLevel and the Add methods index into.
        for (int i = 0; i < 5; i++)
        {
            partyData.Add(new HeroPermanence());
        }
    }

    public void StartLevel()
    {
        int i = 0;
        // Slots are filled in hero order, so a sixth hero would index past the five slots created
        // in Awake and EndLevel.
        foreach (var hero in PartyData.Instance.HeroesRework)
        {
            var heroP = new HeroPermanence
            {
                hero = hero,
                damageDelt = 0,
                damageTaken = 0,
                totalHeal = 0,
                perkName = "",
                perkCounter = 0,
                index = i,
            };

            
            // A hero seen for the first time is recorded with a zero perkCounter. A known hero's
            // stored perkCounter is copied into its fresh slot, so perk progress survives between
            // levels.
            if (!heroesData.Any(i => i.hero == hero))
            {
                heroesData.Add(heroP);
            }
            else
            {
                heroP.perkCounter = heroesData.Find(i => i.hero == hero).perkCounter;
            }

            partyData[i++] = heroP;
        }
    }

    public void DamageDeltAddValue(int _index, float _value)
    {
        // -1 means no party slot and is ignored. Any other index must be 0 to 4.
        if (_index == -1)
        {
            return;
        }

        // HeroPermanence is a struct, so the list returns a copy. The changed copy must be written
        // back, or the update is lost.
        var _member = partyData[_index];

        _member.damageDelt += _value;

        partyData[_index] = _member;

        // The running total grows alongside the slot, keeping it equal to the slot sum only while
        // both start from the same base.
        totalDamageDelt += _value;

    }

    public void DamageTakenAddValue(int _index, float _value)
    {
        if (_index == -1)
        {
            return;
        }

        var _member = partyData[_index];

        _member.damageTaken += _value;

        partyData[_index] = _member;

        totalDamageTaken += _value;

    }

    public void HealTotalAddValue(int _index, float _value)
    {
        if (_index == -1)
        {
            return;
        }

        var _member = partyData[_index];

        _member.totalHeal += _value;

        partyData[_index] = _member;

        totalHeal += _value;

    }

    /// <summary>
    /// Perk values go only into the slot. EndLevel copies perkCounter back into heroesData.
    /// </summary>
    public void PerkAddValue(int _index, float _value)
    {
        if (_index == -1)
        {
            return;
        }

        var _member = partyData[_index];

        _member.perkCounter += _value;

        partyData[_index] = _member;
    }

    public void PerkNameSet(int _index, string _value)
    {
        if (_index == -1)
        {
            return;
        }

        var _member = partyData[_index];

        _member.perkName = _value;

        partyData[_index] = _member;
    }

    public void IndexSet(int _index, int _value)
    {
        if (_index == -1)
        {
            return;
        }

        var _member = partyData[_index];

        _member.index = _value;

        partyData[_index] = _member;
    }

    /// <summary>
    /// Rebuilds the three totals from the slots, counting only slots that hold a hero.
    /// </summary>
    public void RecalculateDamageBars()
    {
        totalDamageDelt = 0;
        totalDamageTaken = 0;
        totalHeal = 0;

        foreach (var _member in partyData)
        {
            if (_member.hero != null)
            {
                totalDamageDelt += _member.damageDelt;
                totalDamageTaken += _member.damageTaken;
                totalHeal += _member.totalHeal;
            }
        }
    }

    public void EndLevel()
    {
        foreach (var _hero in partyData)
        {
            // Only slots with a hero already recorded in heroesData are copied back. The struct is
            // read, changed and stored again at the same index.
            if (_hero.hero != null && heroesData.Any(i => i.hero == _hero.hero))
            {
                var hero = heroesData.Find(i => i.hero == _hero.hero);
                hero.perkCounter = _hero.perkCounter;
                heroesData[heroesData.FindIndex(i => i.hero == _hero.hero)] = hero;
            }
        }

        // The five slots are recreated empty, so StartLevel must run again before the Add methods
        // refer to a hero.
        partyData.Clear();

        for (int i = 0; i < 5; i++)
        {
            partyData.Add(new HeroPermanence());
        }

        totalDamageDelt = 0;
        totalDamageTaken = 0;
        totalHeal = 0;
    }

    public void SaveLastHeroesSprites()
    {
        lastPartySprites.Clear();
        foreach (var hero in PartyData.Instance.HeroesRework)
        {
            // A null hero adds a null sprite, so the list keeps one entry per party position.
            lastPartySprites.Add(hero?.Sprite);
        }
    }

    public void SaveBossFightDuration(float _duration)
    {
        bossFightDuration = _duration;
    }

    public List<HeroDataRework> GetMVPList()
    {
        List<(HeroDataRework, float)> _heroTotals = new();

        foreach (var h in ProgressManager.Instance.partyData)
        {
            if (h.hero)
            {
                // Damage dealt, damage taken and healing are summed with equal weight. For
                // example, 100, 20 and 30 give 150.
                float _heroTotal = h.damageDelt + h.damageTaken + h.totalHeal;
                _heroTotals.Add((h.hero, _heroTotal));
            }
        }

        // OrderByDescending is stable, so heroes with equal totals keep their party order.
        var _sortedTotals = _heroTotals.OrderByDescending(x => x.Item2).Select(x => x.Item1).ToList();
        return _sortedTotals;
    }
}

[System.Serializable]
public struct HeroPermanence
{
    public HeroDataRework hero;

    public float damageDelt;
    public float damageTaken;
    public float totalHeal;

    public string perkName;
    public float perkCounter;

    public int index;
}
