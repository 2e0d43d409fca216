/*
 * Persistent singleton that counts, per synergy, how many heroes provide it and announces changes
 * through a static event. Counts move one at a time as heroes are added or removed, or are rebuilt
 * wholesale from the hero catalogue and the current party by UpdateSynergies. A null synergy with
 * amount 0 is sent when there is no single change to report. ReceiveSynergies turns the counts
 * into bonuses on player entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Heroes;
using UnityEngine;
using Utility;

namespace Synergies {
    public class SynergyManager : MonoBehaviour {
        /// <summary>
        /// Static, so subscriptions outlive any single manager instance.
        /// </summary>
        public static event Action<SynergyData, int> OnSynergyChanged;
        [SerializeField] private SynergyData[] synergies;
        public readonly Dictionary<SynergyData, int> SynergiesToAmount = new Dictionary<SynergyData, int>();

        public static SynergyManager Instance;

        private void Awake() {
            // A second manager, such as one in a reloaded scene, destroys itself and the first
            // keeps its counts.
            if (Instance) {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public SynergyData GetSynergyByName(string name) {
            // Exact, case-sensitive name match; returns null when nothing matches.
            return synergies.Where(x => x.Name == name).FirstOrDefault();
        }
        
        public int GetSynergyAmount(SynergyData synergy) {
            if (SynergiesToAmount.TryGetValue(synergy, out int synergyValue)) {
                return synergyValue;
            }

            return 0;
        }

        private void Start() {
            Clear();
            OnSynergyChanged?.Invoke(null, 0);
        }

        public static SynergyManager GetInstance() {
            return Instance;
        }

        private void AddSynergy(SynergyData synergy) {
            // Missing keys start at 0, so the first hero with a synergy brings it to 1.
            if (!SynergiesToAmount.ContainsKey(synergy)) {
                SynergiesToAmount.Add(synergy, 0);
            }

            ++SynergiesToAmount[synergy];
            OnSynergyChanged?.Invoke(synergy, SynergiesToAmount[synergy]);
        }
        
        public void UpdateSynergiesInDisplay() {
            OnSynergyChanged?.Invoke(null, 0);
        }
        
        private void RemoveSynergy(SynergyData synergy) {
            if (!SynergiesToAmount.ContainsKey(synergy)) {
                SynergiesToAmount.Add(synergy, 0);
            }

            // Clamped so removing from an absent or zero count leaves 0 rather than -1.
            SynergiesToAmount[synergy] = Mathf.Max(SynergiesToAmount[synergy] - 1, 0);
            OnSynergyChanged?.Invoke(synergy, SynergiesToAmount[synergy]);
        }

        public void Clear() {
            SynergiesToAmount.Clear();
            foreach (var synergy in synergies) {
                // Null slots in the serialized array are skipped because a dictionary key cannot
                // be null.
                if (synergy is not null) {
                    SynergiesToAmount.Add(synergy, 0);
                }
            }
        }

        /// enables every synergy bonus on a player entity, using the current synergy amounts
        public void ReceiveSynergies(EntityController entity) {
            if (entity.Team != Team.Player) {
                return;
            }

            // Every tracked synergy with a bonus component is applied, including those at count 0.
            foreach (var entry in SynergiesToAmount) {
                SynergyBonusBase synergyBonus = entry.Key.GetComponent<SynergyBonusBase>();
                if (!synergyBonus) {
                    continue;
                }
                int synergyAmount = entry.Value;

                synergyBonus.EnableSynergyBonus(entity, synergyAmount);
            }
        }

        public void AddHero(HeroDataRework hero) {
            AchievementManager.Instance.TriggerNewHero(hero);
            // A synergy listed twice on one hero counts twice.
            foreach (var synergy in hero.HeroSynergies) {
                AddSynergy(synergy);
            }
        }

        public void RemoveHero(HeroDataRework hero) {
            foreach (var synergy in hero.HeroSynergies) {
                RemoveSynergy(synergy);
            }
        }
        
        public SynergyData GetSynergyDataByName(string _name) {
            SynergyData returnThis = null;
            //walk through the SynergyData list and compare the Name attribute of each item from there to the _name that was passed to the function
            //if a SynergyData item matches, assign that item to returnThis
            foreach (SynergyData thing in synergies) {
                //replace all spaces in the Name string with empty-space. this makes it so the exact string match works correctly
                //lower both strings so the comparison ignores case
                if (_name.ToLower() == thing.Name.Replace(" ", "").ToLower()) {
                    // The last matching entry wins, and only the stored name loses its spaces:
                    // "IceGuard" finds "Ice Guard", but "Ice Guard" does not.
                    returnThis = thing;
                }
            }
            return returnThis;
        }

        public void UpdateSynergies() {
            // Rebuilds from scratch without raising OnSynergyChanged: every synergy of a possible
            // hero is listed at 0, then each party hero adds 1 per synergy it carries, so two
            // party heroes sharing one synergy give it 2.
            SynergiesToAmount.Clear();

            foreach (var hero in HeroDataManager.Instance.possibleHeroes) {
                foreach (var synergy in hero.HeroSynergies) {
                    if (!SynergiesToAmount.ContainsKey(synergy))
                        SynergiesToAmount.Add(synergy, 0);
                }
            }
            
            foreach (var hero in PartyData.Instance.HeroesRework) {
                // Empty party slots are skipped.
                if (!hero)
                    continue;
                foreach (var synergy in hero.HeroSynergies) {

                    if (!SynergiesToAmount.ContainsKey(synergy))
                        SynergiesToAmount.Add(synergy, 0);

                    SynergiesToAmount[synergy] += 1;
                }
            }
        }
    }
}
