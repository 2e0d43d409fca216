/*
 * Puts random hero sprites into the menu slots with no repeats until the pool runs out, then
 * rebuilds the pool and goes on. The pool holds every possible hero, plus unlockable heroes whose
 * achievement has progress, or whose target zone is the current zone when they are not the third
 * hero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MenuHeroesSetup : MonoBehaviour
{
    [SerializeField] private List<GameObject> slots;
    [SerializeField] private List<Sprite> heroesTemp;

    private void Start()
    {
        SetList();
        foreach (GameObject slot in slots)
        {
            int random = UnityEngine.Random.Range(0, heroesTemp.Count);
            slot.GetComponentInChildren<Image>().sprite = heroesTemp[random];
            // For example, three sprites and five slots give three distinct sprites, then a
            // rebuilt pool gives two more that differ from each other.
            heroesTemp.RemoveAt(random);
            if(heroesTemp.Count == 0) SetList();
        }
    }

    private void SetList()
    {
        heroesTemp = new List<Sprite>();
        foreach (HeroDataRework possibleHero in HeroDataManager.Instance.possibleHeroes)
        {
            heroesTemp.Add(possibleHero.Sprite);
        }

        foreach (UnlockableHero hero in HeroDataManager.Instance.unlockableHeroes)
        {
            // These are returns, not continues: a missing AchievementManager or an out-of-range
            // index stops all later unlockable heroes from being added.
            if(!AchievementManager.Instance) return;
            if(hero.AchievementIndex >= AchievementManager.Instance.AchievementsDataList.Count) return;
            if (AchievementManager.Instance.AchievementsDataList[hero.AchievementIndex].Progress > 0 ||
                (MapGlobalInfo.zone == hero.ZoneTarget && !hero.IsThirdHero))
            {
                heroesTemp.Add(hero.Hero.Sprite);
            }
        }
    }
}
