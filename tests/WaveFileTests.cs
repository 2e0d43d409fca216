/*
 * Builds a zone in memory with two enemy assets and one forced wave, loads a Normal1 spawn through
 * CombatManager, and checks the parsed clusters. The clusters' enemies and their hidden flag come
 * from the key lines, and their spawn points come from the grid rows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WaveFileTests
    {
        // A wave file: "key: N enemy & M enemy" lines give each cluster its enemies, then a/b/c rows place the
        // clusters on the 3x3 spawn grid, one row a line.
        [Fact]
        public void StageWavesGetTheirEnemiesAndGridPositionsFromTheWaveFile()
        {
            Game.Fresh();
            Health slime = Engine.MakeAsset(new GameObject("Slime").AddComponent<Health>());
            Health goblin = Engine.MakeAsset(new GameObject("Goblin").AddComponent<Health>());
            // Cluster a expands to slime, slime, goblin and cluster b to three goblins. The star
            // before b sets its HideSpawn. In the grid, a fills three cells and b one.
            var wave = new TextAsset("a: 2 sl & 1 gb\n*b: 3 gb\n\na/b/a\n-/a/-\n") { name = "Wave1" };
            var zone = new ZoneData
            {
                EnemySheet = new List<EnemyKeyPair>
                {
                    new EnemyKeyPair { Enemy = slime, Keys = new List<string> { "sl" } },
                    new EnemyKeyPair { Enemy = goblin, Keys = new List<string> { "gb" } },
                },
                Stage1 = new StageData { ForcedWavesStart = new List<TextAsset> { wave } },
            };
            CombatManager combat;
            using (Engine.Deferred())
            {
                new GameObject("Zones").AddComponent<ZonesManager>().CurrentZone = zone;
                combat = new GameObject("Combat").AddComponent<CombatManager>();
            }

            // ZoneLoad runs before LoadSpawn, so the spawn can draw its wave from the zone's first
            // stage.
            combat.ZoneLoad();
            combat.LoadSpawn(CombatDifficulties.Normal1);

            List<Cluster> clusters = combat.SpawnInfo.Waves.Single();
            Assert.Equal(2, clusters.Count);
            Assert.Equal(new[] { slime, slime, goblin }, clusters[0].Enemies);
            Assert.Equal(new[] { goblin, goblin, goblin }, clusters[1].Enemies);
            Assert.True(clusters[1].HideSpawn);
            Assert.Equal(3, clusters[0].SpawnPointID.Count);
            Assert.Single(clusters[1].SpawnPointID);
            // Cluster a's three points are distinct cells: first row left and right, and second
            // row middle.
            Assert.Equal(3, clusters[0].SpawnPointID.Select(p => (p.X, p.Y)).Distinct().Count());
        }
    }
}
