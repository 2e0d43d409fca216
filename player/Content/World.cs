// The world, as the editor's asset files would hold it: the zones (ZoneData) in their unlock order, each with its
// stage slots (StageData) and their wave files (TextAssets in the game's wave-file format: `key: N enemy & M enemy`
// lines, a blank line, then one `a/b/c` row a spawn row), and the hero-themed waves of the elite nodes and boss
// fights (EliteHeroInfo, held by the CombatManager). Enemy keys are those of Content.Enemies: sk ar br sh fr bs, and
// the bosses' (Bosses.cs): each zone's boss wave names its boss.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    internal static partial class Content
    {
        // ZonesManager.zones, in unlock order; each unlocks the next (LockedZones). Koiland is also the event zone.
        internal static List<ZoneData> Zones = new List<ZoneData>();

        // CombatManager.heroThemedLevels: one a hero of the shop (every hero but the King).
        internal static List<EliteHeroInfo> EliteHeroes = new List<EliteHeroInfo>();

        internal static ZoneData Zone(ZoneId id) => Zones.First(z => z.zoneId == id);

        // Builds the world from the heroes and enemies already loaded; call it after them.
        internal static void LoadWorld()
        {
            Zones = new List<ZoneData>
            {
                NewZone("Forest", ZoneId.Forest, "sk", "ar", "br", "dr", "A quiet wood where the kingdom's trouble starts."),
                NewZone("Frost", ZoneId.Frost, "sk", "fr", "sh", "ow", "Frozen peaks ruled by the cold."),
                NewZone("Deep", ZoneId.Deep, "sh", "br", "ar", "kr", "A sunken shore that calls from below."),
                NewZone("Koiland", ZoneId.Koiland, "ar", "fr", "sh", "sb", "Islands of ponds, lanterns and koi."),
                NewZone("Dreek", ZoneId.Dreek, "br", "sh", "dm", "dgr & 1 dgb", "The trial of the Red and Blue gods."),
            };
            for (int i = 0; i < Zones.Count; i++)
                Zones[i].LockedZones = i + 1 < Zones.Count ? new List<ZoneData> { Zones[i + 1] } : new List<ZoneData>();

            // The heroes of the shop, minus the King, each give elite, boss and late-stage waves themed on them.
            EliteHeroes = Heroes.Where(h => h != King).Select(Themed).ToList();
        }

        private static ZoneData NewZone(string name, ZoneId id, string x, string y, string z, string boss, string flavor)
        {
            string n = name + "_";
            return new ZoneData
            {
                name = name,
                Name = name,
                zoneId = id,
                Banner = new Sprite { name = "banner" + name },
                EnemySheet = Enemies,
                // The zone's own heroes (HeroDataRework.Zone); the shop's default heroes have ZoneId.Noone.
                Heroes = Heroes.Where(h => h != King && h.Zone == id).ToList(),
                Stage1 = Stage(n + "Stage1", 1,
                    new[] { Wave(n + "Stage1_Start", $"a: 2 {x}\n\n-/a/-\n") },
                    new[] { Wave(n + "Stage1_A", $"a: 2 {x}\n\na/-/a\n"), Wave(n + "Stage1_B", $"a: 1 {x} & 1 {y}\n\n-/a/-\n") }),
                Stage2 = Stage(n + "Stage2", 1,
                    new[] { Wave(n + "Stage2_Start", $"a: 2 {x}\nb: 1 {y}\n\na/-/b\n") },
                    new[] { Wave(n + "Stage2_A", $"a: 3 {x}\nb: 1 {z}\n\n-/b/-\na/-/a\n"), Wave(n + "Stage2_B", $"a: 2 {y}\n\na/-/a\n") }),
                Stage3_4 = Stage(n + "Stage3_4", 2,
                    new[] { Wave(n + "Stage3_4_Start", $"a: 3 {x}\nb: 2 {y}\n\na/b/a\n") },
                    new[] { Wave(n + "Stage3_4_A", $"a: 4 {x}\n\na/-/a\n"), Wave(n + "Stage3_4_B", $"a: 2 {y} & 1 {z}\nb: 2 {x}\n\n-/a/-\nb/-/b\n") }),
                Stage5_6 = Stage(n + "Stage5_6", 2,
                    new[] { Wave(n + "Stage5_6_Start", $"a: 3 {x} & 1 {z}\nb: 2 {y}\n\na/b/a\n") },
                    new[] { Wave(n + "Stage5_6_A", $"a: 4 {y}\n\na/-/a\n"), Wave(n + "Stage5_6_B", $"a: 3 {x}\nb: 2 {z}\n\n-/b/-\na/-/a\n") }),
                Stage7_8 = Stage(n + "Stage7_8", 2,
                    new[] { Wave(n + "Stage7_8_Start", $"a: 4 {x}\nb: 2 {z}\n\na/b/a\n") },
                    new[] { Wave(n + "Stage7_8_A", $"a: 3 {y} & 1 {z}\n\na/-/a\n"), Wave(n + "Stage7_8_B", $"a: 4 {x}\nb: 2 {y}\n\nb/a/b\n") }),
                Stage9_14 = Stage(n + "Stage9_14", 2,
                    new[] { Wave(n + "Stage9_14_Start", $"a: 4 {x} & 1 {z}\nb: 3 {y}\n\na/b/a\n") },
                    new[] { Wave(n + "Stage9_14_A", $"a: 4 {y}\nb: 2 {z}\n\na/-/a\n-/b/-\n"), Wave(n + "Stage9_14_B", $"a: 5 {x}\nb: 2 {z}\n\nb/a/b\n") }),
                Stage15_20 = Stage(n + "Stage15_20", 2,
                    new[] { Wave(n + "Stage15_20_Start", $"a: 5 {x} & 2 {z}\nb: 3 {y}\n\na/b/a\n") },
                    new[] { Wave(n + "Stage15_20_A", $"a: 5 {y}\nb: 3 {z}\n\na/-/a\n-/b/-\n"), Wave(n + "Stage15_20_B", $"a: 6 {x}\nb: 3 {z}\n\nb/a/b\n") }),
                StageElite = Stage(n + "Elite", 1,
                    new[] { Wave(n + "Elite_Start", $"a: 3 {x} & 1 {z}\nb: 2 {y}\n\na/b/a\n") },
                    new[] { Wave(n + "Elite_A", $"a: 2 {z}\nb: 3 {x}\n\nb/a/b\n") }),
                StageElite2 = Stage(n + "Elite2", 1,
                    new[] { Wave(n + "Elite2_Start", $"a: 4 {x} & 2 {z}\nb: 3 {y}\n\na/b/a\n") },
                    new[] { Wave(n + "Elite2_A", $"a: 3 {z}\nb: 4 {y}\n\nb/a/b\n") }),
                StageElite3 = Stage(n + "Elite3", 1,
                    new[] { Wave(n + "Elite3_Start", $"a: 5 {x} & 2 {z}\nb: 4 {y}\n\na/b/a\n") },
                    new[] { Wave(n + "Elite3_A", $"a: 4 {z}\nb: 5 {x}\n\nb/a/b\n") }),
                // The boss fight: one wave themed on a hero of the run (CombatManager.LoadBossSpawn), then the zone's boss.
                StageBoss = new StageData
                {
                    name = n + "Boss",
                    RandomWavesCount = 1,
                    ForcedWavesEnd = new List<TextAsset> { Wave(n + "Boss", $"a: 1 {boss}\nb: 2 {x}\n\nb/a/b\n") },
                },
                // Event nodes read the event zone's two event stages (ZonesManager.EventZone).
                StageEvent = Stage(n + "Event", 1,
                    new[] { Wave(n + "Event_Start", $"a: 3 {y}\n\na/-/a\n") },
                    new[] { Wave(n + "Event_A", $"a: 2 {z} & 2 {y}\n\n-/a/-\n") }),
                StageEvent2 = Stage(n + "Event2", 1,
                    new[] { Wave(n + "Event2_Start", $"a: 4 {y}\nb: 2 {z}\n\na/b/a\n") },
                    new[] { Wave(n + "Event2_A", $"a: 3 {z} & 3 {y}\n\n-/a/-\n") }),
                Description = flavor,
                Flavor = flavor,
                CombatSceneName = "Combat",
            };
        }

        private static StageData Stage(string name, int randomWavesCount, TextAsset[] start, TextAsset[] random)
            => new StageData
            {
                name = name,
                ForcedWavesStart = start.ToList(),
                RandomWavesCount = randomWavesCount,
                RandomWaves = random.ToList(),
            };

        private static TextAsset Wave(string name, string text) => new TextAsset(text) { name = name };

        // A hero's themed waves: elite stages 1-3 (stages), and one extra wave for each of the normal stages 5-20
        // (StandardCombatWaves). From the second elite stage on, the hero's shadow (`@`) fights too, if it has one.
        private static EliteHeroInfo Themed(HeroDataRework hero)
        {
            string n = "Themed_" + hero.ID + "_";
            string shadow = hero.ShadowHeroPrefab ? "s: 1 @\n" : "";
            string shadowRow = hero.ShadowHeroPrefab ? "-/s/-\n" : "";
            return new EliteHeroInfo
            {
                heroID = hero.ID,
                stages = new List<StageData>
                {
                    Stage(n + "Elite", 1,
                        new[] { Wave(n + "Elite_Start", "a: 3 sk\nb: 1 br\n\na/b/a\n") },
                        new[] { Wave(n + "Elite_A", "a: 2 ar\nb: 2 sk\n\nb/a/b\n"), Wave(n + "Elite_B", "a: 3 sh\n\na/-/a\n") }),
                    Stage(n + "Elite2", 1,
                        new[] { Wave(n + "Elite2_Start", $"a: 4 sk\nb: 2 br\n{shadow}\na/b/a\n{shadowRow}") },
                        new[] { Wave(n + "Elite2_A", "a: 3 ar\nb: 3 sk\n\nb/a/b\n"), Wave(n + "Elite2_B", "a: 4 sh & 1 br\n\na/-/a\n") }),
                    Stage(n + "Elite3", 1,
                        new[] { Wave(n + "Elite3_Start", $"a: 5 sk\nb: 3 br\n{shadow}\na/b/a\n{shadowRow}") },
                        new[] { Wave(n + "Elite3_A", $"a: 4 ar\nb: 4 sk\n{shadow}\nb/a/b\n{shadowRow}"), Wave(n + "Elite3_B", "a: 5 sh & 2 br\n\na/-/a\n") }),
                },
                StandardCombatWaves = new List<TextAsset>
                {
                    Wave(n + "Normal4", "a: 3 sk & 1 ar\n\n-/a/-\n"),
                    Wave(n + "Normal5", "a: 3 ar\nb: 2 sk\n\na/b/a\n"),
                    Wave(n + "Normal6", "a: 4 sk & 1 br\nb: 2 sh\n\na/b/a\n"),
                    Wave(n + "Normal7", "a: 5 sk & 2 br\nb: 3 ar\n\na/b/a\n"),
                },
            };
        }
    }
}
