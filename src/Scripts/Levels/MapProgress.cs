/*
 * Keeps the run's map across scenes as a single persistent instance. It builds or reuses the node
 * list, sends an entered node to its combat, event or interaction scene, and on completion marks
 * the node visited, opens only that node's connections and advances the layer. It saves and
 * restores both the map and MapGlobalInfo under one key through the save manager, and it loads two
 * frames after Start begins. Clear drops the map, so the next LoadMap generates a new one.
 */
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using UnityEngine;

namespace BRAVETOR.Levels
{
    public class MapProgress : MonoBehaviour, IWickedSaveable
    {
        [SerializeField] private string interactionSceneName;

        public List<MapNodeData> mapStructure;
        public bool Completed;

        public static MapProgress Instance;

        // The node entered: the party fights on the layer it came from, and the node is visited and the party moves on to its layer once it is done.
        private MapNode enteredNode;

        private void Awake()
        {
            // A later copy destroys itself, so the first instance, kept across scene loads, stays
            // in Instance.
            if (Instance)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private IEnumerator Start()
        {
            // Loading waits two frames, so it runs after every Start of the first frame has
            // already run.
            yield return null;
            yield return null;
            LoadAndRegister();
        }

        public void LoadMap(MapGenerator mapGenerator)
        {
            // A map is generated only when none is loaded or restored; every node on
            // MapGlobalInfo.maxLayer is forced to Boss.
            if (mapStructure == null || mapStructure.IsEmpty())
            {
                mapStructure = mapGenerator.NeonGenesisEvangelion();

                foreach (var nodeData in mapStructure)
                {
                    if (nodeData.Layer == MapGlobalInfo.maxLayer)
                    {
                        nodeData.Type = NodeTypes.Boss;
                    }
                }
            }

            // The generator always builds from mapStructure, whether it is newly made or restored
            // from a save.
            mapGenerator.LoadMap(mapStructure);
        }

        public void PrepareRoomData(MapNode node)
        {
            var nodeData = node.MapNodeData;
            // Remembered so that CompleteNode knows which node has finished.
            enteredNode = node;

            switch (node.Type)
            {
                case NodeTypes.Combat:
                    CombatManager.Instance.LoadSpawn(GetCombatDifficulty(node.Layer));
                    LevelLoader.Instance.GoToScene(CombatManager.Instance.CombatNameZone);
                    break;
                case NodeTypes.Elite:
                    CombatManager.Instance.LoadThemedSpawn(nodeData);
                    LevelLoader.Instance.GoToScene(CombatManager.Instance.CombatNameZone);
                    break;
                case NodeTypes.Boss:
                    CombatManager.Instance.LoadBossSpawn();
                    LevelLoader.Instance.GoToScene(CombatManager.Instance.CombatNameZone);
                    break;
                case NodeTypes.EventNode:
                    // Event nodes on layers up to 9 use the Event spawn, and deeper layers use
                    // Event2.
                    CombatManager.Instance.LoadSpawn(node.Layer <= 9 ? CombatDifficulties.Event : CombatDifficulties.Event2);
                    LevelLoader.Instance.GoToScene(InteractionNodeData.Instance.activeEventScene);
                    break;
                case NodeTypes.Mystery:
                    MapGlobalInfo.nodeInteraction = Interaction.Default;
                    LevelLoader.Instance.GoToScene(interactionSceneName);
                    break;
                case NodeTypes.Treasure:
                    MapGlobalInfo.nodeInteraction = Interaction.Treasure;
                    LevelLoader.Instance.GoToScene(interactionSceneName);
                    break;
            }
        }

        /// <summary>
        /// Layer bands: 0–1 Normal1, 2 Normal2, 3–4 Normal3, 5–6 Normal4, 7–8 Normal5, 9–14
        /// Normal6, 15 and up Normal7; for example, layer 10 gives Normal6.
        /// </summary>
        private CombatDifficulties GetCombatDifficulty(int layer)
        {
            if (layer <= 1) return CombatDifficulties.Normal1;
            if (layer == 2) return CombatDifficulties.Normal2;
            if (layer <= 4) return CombatDifficulties.Normal3;
            if (layer <= 6) return CombatDifficulties.Normal4;
            if (layer <= 8) return CombatDifficulties.Normal5;
            if (layer <= 14) return CombatDifficulties.Normal6;
            return CombatDifficulties.Normal7;
        }

        public void CompleteNode()
        {
            Completed = true;
            // With no entered node, only Completed and the interaction node data are updated.
            if (enteredNode is not null)
            {
                var nodeData = enteredNode.MapNodeData;
                nodeData.Visited = true;
                // Only the finished node's connections become enterable, and every other node is
                // closed; for example, connections {4,5} leave just nodes 4 and 5 open.
                foreach (var data in mapStructure)
                {
                    data.CanEnter = nodeData.Connections.Contains(data.ID);
                }

                MapGlobalInfo.ProgressToLayer(enteredNode);
            }
            enteredNode = null;
            InteractionNodeData.Instance.CompleteNode();
        }

        public void Clear()
        {
            mapStructure = null;
            Completed = false;
            enteredNode = null;
            // Layer progress is reset too, so a fresh map starts from the first layer.
            MapGlobalInfo.ResetLayerProgress();
        }

        public string GetKey()
        {
            return "MapProgress";
        }

        // ================================  SAVING  ================================================
        public void LoadAndRegister()
        {
            // Registered before reading, so the map is saved later even when nothing was loaded.
            WickedSaveManager.Instance.RegisterSaveable(this);

            var data = new JObject();
            if (WickedSaveManager.Instance.Data.TryGetValue(GetKey(), out var outer))
            {
                data = (JObject)outer;
            }

            // A missing or empty entry leaves the current map and MapGlobalInfo untouched.
            if (data.Count == 0) return;

            if (data.TryGetValue(MapGlobalInfo.GetSaveKey(), out var mapGlobalInfo))
            {
                MapGlobalInfo.LoadSavableData((JObject)mapGlobalInfo);
            }

            if (data.TryGetValue("mapStructure", out var map))
            {
                // Replaces the in-memory map with the saved list, which LoadMap then reuses
                // instead of generating a new one.
                mapStructure = map.ToObject<List<MapNodeData>>();
            }
        }

        public JObject GetSavableData()
        {
            var data = new JObject();
            data.Add(MapGlobalInfo.GetSaveKey(), MapGlobalInfo.GetSavableData());
            // With no map yet, only MapGlobalInfo is saved, and a later load keeps whatever
            // mapStructure holds.
            if (mapStructure != null)
            {
                data.Add("mapStructure", JToken.FromObject(mapStructure));
            }

            return data;
        }
    }
}
