/*
 * Builds a random layered node map for the current act as a flat list of MapNodeData, then turns
 * such a list into MapNode objects, connection lines and controller navigation under this
 * RectTransform. NeonGenesisEvangelion places nodes layer by layer and links each layer to the one
 * before through RollConnections. It then assigns node types from randomised quotas and gives
 * elites hero themes. LoadMap instantiates nodes from data, shades them by reachability, draws
 * lines and wires left/right navigation between enterable nodes. Start sets the act and title,
 * then after one frame calls ResetAndLoadMap, which clears lines and children and passes this
 * generator to MapProgress.LoadMap; the incrementY field is shared, since generation overwrites it
 * and LoadMap reads it for the panel height.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;


using Newtonsoft.Json;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BRAVETOR.Levels
{
	public class MapGenerator : MonoBehaviour
	{
		/// <summary>
		/// Layer count before act adjustment; Start forces it to 2 for a single-node tree, and act
		/// 1 generation uses three fewer.
		/// </summary>
		[SerializeField] private int totalLayers = 12;
		/// <summary>
		/// Compared as layer + 1 == treasureLayer, so with 5 the generated layer 4 gets exactly
		/// four nodes.
		/// </summary>
		[SerializeField] private int treasureLayer = 5;
		/// <summary>
		/// Horizontal spacing between nodes of one layer; it also sets the x jitter of plus or
		/// minus incrementX / 5, which is 12.
		/// </summary>
		private float incrementX = 60f;
        /// <summary>
        /// Overwritten by NeonGenesisEvangelion; LoadMap reads whatever value it holds at that
        /// moment for the panel height.
        /// </summary>
        private float incrementY = 30f;
        [SerializeField] private LineRenderer mapLine;
        [SerializeField] private LineRenderer deactivatedLine;
        [SerializeField] private GameObject markedX;
        [SerializeField] private GameObject actualMark;
        [SerializeField] private MapNode nodePrefab;
        [SerializeField] private GameObject lineContainer;
        [SerializeField] private TMPro.TMP_Text actTitle;

        /// <summary>
        /// LoadMap tints unreachable nodes with this exact colour, and the line pass compares
        /// renderer colours against it to choose the deactivated line.
        /// </summary>
        private Color disabledColor = new Color(0.2f, 0.2f, 0.2f);
        private int act = 1;

        [SerializeField] private Button backButton;
        private bool interaction = false;
        private RectTransform rectTransform;

        private void Awake()
        {
	        rectTransform = GetComponent<RectTransform>();
            // With totalLayers 12 this passes (12 - 3) + 12 = 21; it uses the inspector value
            // because Awake runs before Start can shrink totalLayers.
            MapGlobalInfo.SetMaxLayer((totalLayers - 3) + totalLayers);
        }
        IEnumerator Start()
        {
        	// The two-layer map applies to every later generation and to LoadMap's height
        	// calculation.
        	if (InteractionNodeData.Instance.singleNodeTree)
	        {
		        totalLayers = 2;
	        }
            
        	act = MapGlobalInfo.actualAct + MapGlobalInfo.currentLoop;
            actTitle.text = Lean.Localization.LeanLocalization.GetTranslationText("ACT") + " ";
            // Acts above 10 fall through to plain digits, e.g. act 11 shows "11".
            actTitle.text += act switch
            {
                1 => "I",
                2 => "II",
                3 => "III",
                4 => "IV",
                5 => "V",
                6 => "VI",
                7 => "VII",
                8 => "VIII",
                9 => "IX",
                10 => "X",
                _ => act.ToString()
            };

            // Loading waits one frame, so it runs after the Start calls of other objects in the
            // same frame.
            yield return null;
            ResetAndLoadMap();
        }

        public void ResetAndLoadMap()
        {
            CleanUpLines();
            
            // Destroy is deferred to the end of the frame, so removing children while enumerating
            // the transform does not disturb the loop.
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
            
            MapProgress.Instance.LoadMap(this);
        }

        /// <summary>
        /// Returns every node of a new map, top node first and each layer left to right, with IDs
        /// restarting at 1 and each node's Connections holding IDs from the layer generated just
        /// before it.
        /// </summary>
        public List<MapNodeData> NeonGenesisEvangelion()
        {
	        // Act 1 loses three layers: with totalLayers 12 it builds 9 layers, other acts build
	        // 12.
	        var _totalLayers = totalLayers - (act == 1 ? 3 : 0);
	        // Integer division: act 1 gives 400 / 10 = 40; act 2 gives 400 / 13 = 30, plus 2 = 32.
	        incrementY = (400 / (_totalLayers + 1)) + (act == 1 ? 0f : 2f);

	        // This value sizes the elite quota below; difficulty 0 halves it, e.g. 0.3 becomes
	        // 0.15.
	        var eventProbability = Random.Range(act == 1 ? 0.25f : 0.2f, act == 1 ? 0.4f : 0.3f);
	        if (DifficultyManager.Instance.Difficulty == 0)
	        {
		        eventProbability /= 2;
	        }
	        // Upper bound is 0.3 in act 1 and about 0.23 in other acts.
	        var mysteryProbability = Random.Range(0.1f, 0.3f / (act == 1 ? 1f : 1.3f));
	        // Both bounds are 0.1, so this is 0.1 in either act.
	        var shopProbability = Random.Range(0.1f, act == 1 ? 0.1f : 0.1f);

	        float xRange = incrementX / 5f;
	        float yRange = incrementY / 15f;
	        // Example for act 1: (9 - 1) * 40 + 40 * 3 = 440.
	        float totalHeigth = ((_totalLayers - 1) * incrementY) + (incrementY * 3f);
	        rectTransform.sizeDelta = new Vector2(0f, totalHeigth);
	        
	        var nodes = new List<List<MapNodeData>>();

	        // The top node sits 70 (act 1) or 60 units below half the panel height, and each
	        // following layer steps down by incrementY.
	        var yPos = rectTransform.rect.height / 2f - (act == 1 ? 70f : 60f);

	        // Restarting the static counter gives the top node ID 1 and the following nodes 2, 3
	        // and so on in creation order, so IDs are unique within this map.
	        MapNodeData.CounterID = 1;
	        // Top node: centred, not enterable, Mystery in act 1 and Combat otherwise; its Layer
	        // is set in the final pass.
	        var _firstNode = new MapNodeData()
	        {
		        Pos = new Vector2(0f, yPos),
		        CanEnter = false,
		        Type = act == 1 ? NodeTypes.Mystery : NodeTypes.Combat
	        };
	        List<MapNodeData> prevNodes = new()
	        {
		        _firstNode
	        };
	        
	        nodes.Add(prevNodes);

	        var totalNodes = 0;
	        var combatNodes = new List<MapNodeData>();

	        // Declared outside the loop so the second layer loop continues numbering where this
	        // one stops.
	        var layer = 1;
	        // Act 1 with 9 layers runs layers 1 to 5 here, act 2 with 12 runs 1 to 10; the
	        // remaining layers are built after type assignment, so they never receive quota types.
	        for (; layer < _totalLayers - (act == 1 ? 3 : 1); layer++)
	        {
		        int numberOfNodes;

		        if (layer + 1 == treasureLayer)
		        {
			        // Random.Range with ints excludes the maximum, so this is always 4 and the
			        // else branch gives 3 to 6.
			        numberOfNodes = Random.Range(4, 5);
		        }
		        else
		        {
			        numberOfNodes = Random.Range(3, 7);
		        }
		        
		        totalNodes += numberOfNodes;
		        
		        var nodesInLayer = new List<MapNodeData>();

		        yPos -= incrementY;
		        // Centres the row on x = 0: four nodes give center 90 and base x of -90, -30, 30,
		        // 90, each jittered by at most 12, so left-to-right order holds.
		        var center = ((numberOfNodes - 1) * incrementX) / 2f;

		        for (var j = 0; j < numberOfNodes; j++)
		        {
			        var xPos = j * incrementX - center + Random.Range(-xRange, xRange);
			        var _yPos = yPos + Random.Range(-yRange, yRange);
			        var node = new MapNodeData()
			        {
				        Pos = new Vector2(xPos, _yPos),
				        Layer = layer
			        };
			        // layer starts at 1, so this marks only layer 1 of act 2 outside difficulty 0;
			        // such a node stays Elite only if the quota loop picks it for Elite or removes
			        // it without a new type, because leftovers are reset to Combat.
			        if (act == 2 && layer <= 1 && DifficultyManager.Instance.Difficulty != 0)
			        {
				        node.Type = NodeTypes.Elite;
			        }
			        else
			        {
				        node.Type = NodeTypes.Combat;
			        }

			        nodesInLayer.Add(node);
		        }
		        // Runs before prevNodes advances, so each layer links only to the layer generated
		        // just before it.
		        RollConnections(prevNodes, nodesInLayer);
		        prevNodes = nodesInLayer;
		        combatNodes.AddRange(nodesInLayer);
		        
		        nodes.Add(nodesInLayer);
	        }

	        // Quotas come from the middle layers' node count, truncated; e.g. 20 nodes at 0.3, 0.2
	        // and 0.1 give 6 elites, 4 mysteries and 2 event nodes.
	        var maxEliteNodes = (int)(totalNodes * eventProbability);
	        var maxMysteryNodes = (int)(totalNodes * mysteryProbability);
	        var maxShopNodes = (int)(totalNodes * shopProbability);
	        var maxTreasureNodes = act == 2 ? 1 : 0;
	        // The shop quota survives only if the interaction event is active or the
	        // HalloweenEvent preference is 1.
	        if (!InteractionNodeData.Instance.activateEventNode && PlayerPrefs.GetInt("HalloweenEvent", 0) != 1)
	        {
		        maxShopNodes = 0;
	        }

	        // Each pass removes the picked node from combatNodes, so the loop ends once all quotas
	        // are spent or no candidates remain.
	        while (maxEliteNodes + maxMysteryNodes + maxShopNodes + maxTreasureNodes > 0 && combatNodes.Count > 0)
	        {
		        var newType = combatNodes[Random.Range(0, combatNodes.Count)];
		        if (newType.Type == NodeTypes.Treasure)
		        {
			        continue;
		        }

		        // Treasure goes only to layers above _totalLayers - 5 (8 to 10 when _totalLayers
		        // is 12) or to the last candidate; while only treasure is left, a node that fails
		        // this is removed keeping its current type.
		        if (maxTreasureNodes > 0 && (newType.Layer > (_totalLayers - 5) || combatNodes.Count == 1))
		        {
			        maxTreasureNodes--;
			        newType.Type = NodeTypes.Treasure;
			        combatNodes.Remove(newType);
			        continue;
		        }
		        
		        // Quotas fill in order elite, mystery, then the shop quota, which produces
		        // EventNode.
		        if (maxEliteNodes > 0)
		        {
			        maxEliteNodes--;
			        newType.Type = NodeTypes.Elite;
		        }
		        else if (maxMysteryNodes > 0)
		        {
			        maxMysteryNodes--;
			        newType.Type = NodeTypes.Mystery;
		        }
		        else if (maxShopNodes > 0)
		        {
			        maxShopNodes--;
			        newType.Type = NodeTypes.EventNode;   
		        }

		        combatNodes.Remove(newType);
	        }

	        // Candidates never picked fall back to Combat, overriding the Elite marks set in the
	        // layer loop.
	        foreach (var combatNode in combatNodes)
	        {
		        combatNode.Type = NodeTypes.Combat;
	        }

	        // Act 1 builds layers 6 to 8 here and other acts layer 11; only layer _totalLayers - 1
	        // gets CanEnter.
	        for (; layer < _totalLayers; layer++) // + boss node layer
	        {
		        var numberOfNodes = Random.Range(3, 7);
		        var nodesInLayer = new List<MapNodeData>();

		        yPos -= incrementY;
		        var center = ((numberOfNodes - 1) * incrementX) / 2f;

		        for (var j = 0; j < numberOfNodes; j++)
		        {
			        var xPos = j * incrementX - center + Random.Range(-xRange, xRange);
			        var _yPos = yPos + Random.Range(-yRange, yRange);
			        var node = new MapNodeData()
			        {
				        Pos = new Vector2(xPos, _yPos),
				        CanEnter = layer == _totalLayers - 1
			        };

			        if (!InteractionNodeData.Instance.forceStartWithInteractions)
			        {
				        // Act 1 and difficulty 0 use Combat, other settings Elite;
				        // forceStartWithInteractions overrides both with Mystery.
				        node.Type = act == 1 || DifficultyManager.Instance.Difficulty == 0 ? NodeTypes.Combat : NodeTypes.Elite;
			        }
			        else
			        {
				        node.Type = NodeTypes.Mystery;
			        }
			      
			        nodesInLayer.Add(node);
		        }
		        RollConnections(prevNodes, nodesInLayer);
		        prevNodes = nodesInLayer;

		        nodes.Add(nodesInLayer);
	        }

	        // Layers are renumbered top-down: act 1 counts from 9 down to 1 over its nine layer
	        // lists, other acts count down from MapGlobalInfo.maxLayer, so earlier-generated nodes
	        // always hold higher Layer values.
	        var currentLayer = act == 1 ? _totalLayers : MapGlobalInfo.maxLayer;
	        List<MapNodeData> nodeList = new();
	        HeroDataManager.Instance.GenerateRunHeroPool();
	        var heroThemePool = HeroDataManager.Instance.RunHeroPool;
	        // Each elite draws a hero theme from this working copy and removes it, so themes do
	        // not repeat until the copy is empty and is refilled from the pool.
	        var heroes = new List<string>();

	        foreach (var layerNodes in nodes)
	        {
		        foreach (var nodeData in layerNodes)
		        {
			        nodeData.Layer = currentLayer;
			        nodeList.Add(nodeData);
			        
			        if (nodeData.Type == NodeTypes.Elite)
			        {
				        if (heroes.IsEmpty())
				        {
					        heroes = new List<string>(heroThemePool);
				        }

				        var heroTheme = heroes.Random();
				        heroes.Remove(heroTheme);
				        nodeData.HeroTheme = heroTheme;
			        }
		        }
		        
		        currentLayer--;
	        }
	        
	        return nodeList;
        }
        
        /// <summary>
        /// Rebuilds the visible map from node data; the height uses totalLayers without the act 1
        /// reduction and the current incrementY.
        /// </summary>
        public void LoadMap(List<MapNodeData> data)
        {
	        CleanUpLines();
	        float totalHeigth = ((totalLayers - 1) * incrementY) + (incrementY * 3f);
	        rectTransform.sizeDelta = new Vector2(0f, totalHeigth);
	        
            var actualLayerLoaded = int.MinValue;
            var lastVisitedYPos = float.MinValue;

            List<(MapNode node, List<int> conectionIds)> nodes = new();

            // The tag search is scene-wide, so tagged objects outside this transform are removed
            // too.
            foreach (var mapMarker in GameObject.FindGameObjectsWithTag("Marker"))
            {
            	Destroy(mapMarker);
            }
            
            // Enterable, unvisited nodes in data order, later chained for left/right navigation.
            List<Selectable> nextLayerNodes = new();
            
            foreach (var data1 in data)
            {
	            if (data1.Visited && data1.Layer > actualLayerLoaded)
	            {
		            actualLayerLoaded = data1.Layer;
	            }

	            var node = Instantiate(nodePrefab, transform);
	            node.LoadSaveData(data1);
	            nodes.Add((node, data1.Connections));


	            if (node.Visited)
	            {
		            Instantiate(markedX, node.transform);
		            if (lastVisitedYPos <= float.MinValue)
		            {
			            lastVisitedYPos = node.RectTransform.anchoredPosition.y;
		            }
	            }

				if (node.CanEnter && !node.Visited)
				{
					nextLayerNodes.Add(node.GetComponent<Selectable>());
					// The marker is created on the node and then moved under the root transform;
					// SetParent keeps its world position by default.
					Instantiate(actualMark, node.transform).transform.SetParent(gameObject.transform.root);
				}
            }
            
            // When actualLayer is 0 the prefab colours stay; otherwise each node is reset to white
            // and then darkened if it cannot be entered or was visited.
            if (MapGlobalInfo.actualLayer != 0)
            {
	            foreach (var (node, conectionIds) in nodes)
	            {
		            node.renderer.color = new Color(1f, 1f, 1f);
		            node.eliteHeroIcon.color = new Color(1f, 1f, 1f);
		            node.eliteBg.color = new Color(1f, 1f, 1f);
		            node.isVisualActive = true;
			    
		            if (!node.CanEnter || node.Visited)
		            {
			            node.renderer.color = disabledColor;
			            node.eliteHeroIcon.color = disabledColor;
			            node.eliteBg.color = disabledColor;
			            node.isVisualActive = false;
		            }
	            }
            }

            // Links are resolved by ID and stored one way, on the node whose data lists them, so
            // each link is drawn once below.
            foreach (var (node, conectionIds) in nodes)
            {
                foreach (var connectionId in conectionIds)
                {
                    var connection = nodes.Find(a => a.node.ID == connectionId).node;
                    node.Connect(connection);
                }
            }
            
            foreach (var (node, conectionIds) in nodes)
            {
                foreach (var connection in node.ConnectedNodes)
                {
	                // Precedence makes this (enterable and unvisited) or Layer 0 or actualLayer
	                // equal to totalLayers - 3; a matching connection and everything onward from
	                // it is brightened again.
	                if (connection.CanEnter && !connection.Visited || connection.Layer == 0 || MapGlobalInfo.actualLayer == totalLayers - 3)
	                {
		                SetNodeConnectionsAsReachable(connection);
	                }
                }
            }
            
            foreach (var (node, conectionId) in nodes)
            {
                foreach (var connection in node.ConnectedNodes)
                {
	                // A line is active only when neither end keeps the disabled tint, so this pass
	                // must follow the colour passes above.
	                if (connection.renderer.color != disabledColor && node.renderer.color != disabledColor)
	                {
		                CreateLineConnection(node, connection, mapLine);                 
	                }
	                else
	                {
		                CreateLineConnection(node, connection, deactivatedLine);
	                }
                }
            }

            // With no enterable nodes there is nothing to navigate between.
            if (nextLayerNodes.IsEmpty())
            {
            	return;
            }
            
            var leftNode = nextLayerNodes[0];
            var lastNode = leftNode;
            // Chains enterable nodes in data order, which is left to right within a layer;
            // Navigation is a struct, so each modified copy must be assigned back.
            for (var i = 1; i < nextLayerNodes.Count; i++)
            {
	            var node = nextLayerNodes[i];
	            
	            var nodeNavigation = node.navigation;
	            nodeNavigation.selectOnLeft = lastNode;
	            node.navigation = nodeNavigation;
	            
	            nodeNavigation = lastNode.navigation;
	            nodeNavigation.selectOnRight = node;
	            lastNode.navigation = nodeNavigation;
	            
	            lastNode = node;
            }
            
            leftNode.gameObject.AddComponent<FirstSelect>();
            
            // The ends wrap through the back button when it is active, otherwise directly to each
            // other; with one node, leftNode and lastNode are the same and point to the back
            // button or to themselves.
            var leftNodeNav = leftNode.navigation;
            if (backButton.isActiveAndEnabled)
            {
	            leftNodeNav.selectOnLeft = backButton;
            }
            else
            {
	            leftNodeNav.selectOnLeft = lastNode;
            }

            leftNode.navigation = leftNodeNav;
            
            if (backButton.isActiveAndEnabled)
            {
	            var backButtonNav = backButton.navigation;
	            backButtonNav.selectOnRight = leftNode;
	            backButtonNav.selectOnLeft = lastNode;
	            backButton.navigation = backButtonNav;
            }

            var lastNodeNav = lastNode.navigation;
            if (backButton.isActiveAndEnabled)
            {
	            lastNodeNav.selectOnRight = backButton;
            }
            else
            {
	            lastNodeNav.selectOnRight = leftNode;
            }
            lastNode.navigation = lastNodeNav;
        }

        /// <summary>
        /// Brightens the node, then recurses only into connections with a higher Layer, so it
        /// reaches everything onward from the node and never walks back.
        /// </summary>
        private void SetNodeConnectionsAsReachable(MapNode _node)
        {
            _node.renderer.color = new Color(1f, 1f, 1f);
            _node.eliteHeroIcon.color = new Color(1f, 1f, 1f);
            _node.eliteBg.color = new Color(1f, 1f, 1f);
            _node.isVisualActive = true;

            foreach (var mapNode in _node.ConnectedNodes)
            {
                if (_node.Layer < mapNode.Layer)
                {
                    SetNodeConnectionsAsReachable(mapNode);
                }
            }
        }
        
        /// <summary>
        /// Links each new node to its nearest old node, then links every old node still without a
        /// link from its nearest new node, so neither layer has an isolated node; links are stored
        /// on the new node. Each old node then has a 20% chance of one extra link to its nearest
        /// new node it is not yet linked to, unless that link would cross an existing one.
        /// </summary>
        private void RollConnections(List<MapNodeData> oldNodes, List<MapNodeData> newNodes)
        {
            List<MapNodeData> nodesA = new List<MapNodeData>();
            nodesA.AddRange(oldNodes);
            
            foreach (var nodeB in newNodes)
            {
                // Ties keep the earlier node because the comparison is strict.
                MapNodeData closestNode = oldNodes[0];
                float closestDistance = Vector2.Distance (nodeB.Pos, closestNode.Pos);
                for (int j = 1; j < oldNodes.Count; j++)
                {
                    float dist = Vector2.Distance(nodeB.Pos, oldNodes[j].Pos);
                    if (closestDistance > dist)
                    {
                        closestDistance = dist;
                        closestNode = oldNodes[j];
                    }
                }
			    
                // Old nodes removed here already have a link; the rest get one in the next loop.
                nodesA.Remove(closestNode);
                SetConnection(nodeB, closestNode);
            }
            foreach (var nodeA in nodesA)
            {
                MapNodeData closestNode = newNodes[0];
                float closestDistance = Vector2.Distance (nodeA.Pos, closestNode.Pos);
                for (int j = 1; j < newNodes.Count; j++)
                {
                    float dist = Vector2.Distance(nodeA.Pos, newNodes[j].Pos);
                    if (closestDistance > dist)
                    {
                        closestDistance = dist;
                        closestNode = newNodes[j];
                    }
                }
                SetConnection(closestNode, nodeA);
            }

            for (var i = 0; i < (oldNodes.Count); i++)
            {
	            // Random.value lies in 0 to 1, so about one old node in five goes on.
	            if (Random.value > 0.2f)
	            {
		            continue;
	            }

	        	var leftOld = i > 0 ? oldNodes[i-1] : null;
	        	var rightOld = i + 1 < oldNodes.Count ? oldNodes[i+1] : null;
	        	
	            MapNodeData extraNode = null;
	            var closestDistance = float.MaxValue;
	            var extraNodeIndex = 0;
	            for (var j = 0; j < newNodes.Count; j++)
	            {
		            if (newNodes[j].Connections.FindIndex(a => a == oldNodes[i].ID) != -1)
		            {
			            continue;
		            }
		            var dist = Vector2.Distance(oldNodes[i].Pos, newNodes[j].Pos);
		            if (closestDistance > dist)
		            {
			            closestDistance = dist;
			            extraNode = newNodes[j];
			            extraNodeIndex = j;
		            }
	            }

	            if (extraNode == null)
	            {
		            continue;
	            }
	            
	            var leftNew = extraNodeIndex > 0 ? newNodes[extraNodeIndex - 1] : null;
	            var rightNew = extraNodeIndex + 1 < newNodes.Count ? newNodes[extraNodeIndex + 1] : null;

	            // List neighbours are also x neighbours because nodes are placed left to right; an
	            // existing leftNew to rightOld or rightNew to leftOld link would cross the new
	            // one, so it is skipped.
	            if (leftNew != null && rightOld != null && leftNew.Connections.FindIndex(a => a == rightOld.ID) != -1)
	            {
		            continue;
	            }
	            
	            if (rightNew != null && leftOld != null && rightNew.Connections.FindIndex(a => a == leftOld.ID) != -1)
	            {
		            continue;
	            }
	            
	            SetConnection(extraNode, oldNodes[i]);
            }
        }
        
        /// <summary>
        /// Stores nodeB's ID on nodeA at most once, so repeated calls for the same pair add no
        /// duplicate.
        /// </summary>
        private void SetConnection(MapNodeData nodeA, MapNodeData nodeB)
        {
            if (!nodeA.Connections.Contains(nodeB.ID))
            {
                nodeA.Connections.Add(nodeB.ID);
            }
        }

        private void CleanUpLines()
        {
            foreach (Transform child in lineContainer.transform)
            {
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Line points are the nodes' local positions within this map; the line object is then
        /// placed at local x and y 0, with its current world z as local z.
        /// </summary>
        private void CreateLineConnection(MapNode nodeA, MapNode nodeB, LineRenderer _line)
        {
			var line = Instantiate(_line, Vector3.zero, Quaternion.identity, lineContainer.transform);
			var linePositions = new Vector3[2]
			{
				nodeA.transform.localPosition,
				nodeB.transform.localPosition
			};
			
			line.SetPositions(linePositions);
		
			line.gameObject.transform.localPosition = new Vector3(0, 0, line.transform.position.z);
        }

        private MapNode InstantiateNode(Vector2 pos)
        {
			var _node = Instantiate(nodePrefab, transform);
			_node.GetComponent<RectTransform>().anchoredPosition = pos;
			return _node;
        }
	}
}
