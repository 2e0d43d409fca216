// The map of nodes, in both shop scenes: switched off until the shop's Go button opens it. MapGenerator's Start asks
// MapProgress to load the map, which generates it (NeonGenesisEvangelion) when the run has none and hands it back to be
// drawn (LoadMap): a MapNode a node, the lines between them, an X on visited nodes and a mark on the reachable ones.
// A node's click (MapNode.Click) enters its room through MapProgress.PrepareRoomData; Back closes the map.
// Also "Combat Koiland", the event node's fight (InteractionNodeData.activeEventScene): the combat scene.
using System.Linq;
using BRAVETOR.Levels;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    internal static partial class Scenes
    {
        // MapNode.sprites: off and on, by node type, in the order MapNode.SetButton reads them.
        private static readonly string[] MapNodeSprites = { "combat", "elite", "boss", "mystery", "treasure", "event" };

        static partial void ShopMap(Transform canvas)
        {
            GameObject map = Build.UI("Map", canvas);
            TMPro.TMP_Text title = Build.Text("Title", map.transform);
            GameObject lines = Build.UI("Lines", map.transform);
            GameObject nodes = Build.UI("Nodes", map.transform, typeof(MapGenerator));
            Button back = Build.Button("Back", map.transform, map, nameof(GameObject.SetActive), false);
            Phrase("Text", back.transform, "Back");
            nodes.GetComponent<MapGenerator>()
                .Set("mapLine", MapLine("Line")).Set("deactivatedLine", MapLine("LineOff"))
                .Set("markedX", MapMark("Visited", "nodeVisited", "Untagged")).Set("actualMark", MapMark("Reachable", "nodeReachable", "Marker"))
                .Set("nodePrefab", MapNodePrefab()).Set("lineContainer", lines).Set("actTitle", title).Set("backButton", back);
            map.SetActive(false);

            Button go = canvas.Cast<Transform>().First(t => t.name == "Go").GetComponent<Button>();
            go.onClick.AddPersistentListener(map, nameof(GameObject.SetActive), true);
        }

        // A node: its button calls MapNode.Click; its icon (the first sprite renderer, MapNode.renderer) shows its type,
        // lit when it can be entered; an elite node shows its hero's face instead.
        private static MapNode MapNodePrefab()
        {
            GameObject node = Engine.MakeAsset(Build.UI("MapNode", null, typeof(Button), typeof(BounceOnHover), typeof(MapNode)));
            GameObject icon = Build.UI("Icon", node.transform, typeof(SpriteRenderer));
            GameObject elite = Build.UI("Elite", node.transform);
            SpriteRenderer eliteBg = Build.UI<SpriteRenderer>("Background", elite.transform);
            eliteBg.sprite = Blank("node_elite_bg");
            SpriteRenderer eliteHero = Build.UI<SpriteRenderer>("Hero", elite.transform);
            elite.SetActive(false);
            MapNode mapNode = node.GetComponent<MapNode>()
                .Set("bounceOnHover", node.GetComponent<BounceOnHover>())
                .Set("eliteInterface", elite).Set("eliteHeroIcon", eliteHero).Set("eliteBg", eliteBg)
                .Set("eliteNodeSelectedIcon", Blank("node_elite_bg_on")).Set("defaultNodeIcon", icon)
                .Set("clickSound", Clip("nodeClick")).Set("openSound", Clip("nodeHover"))
                .Set("sprites", MapNodeSprites.SelectMany(s => new[] { Blank("node_" + s + "_off"), Blank("node_" + s + "_on") }).ToArray());
            node.GetComponent<Button>().onClick.AddPersistentListener(mapNode, nameof(MapNode.Click));
            return mapNode;
        }

        private static LineRenderer MapLine(string name)
            => Engine.MakeAsset(Build.Obj(name, null, typeof(LineRenderer))).GetComponent<LineRenderer>();

        private static GameObject MapMark(string name, string sprite, string tag)
        {
            GameObject mark = Engine.MakeAsset(Build.UI(name, null, typeof(SpriteRenderer)));
            mark.GetComponent<SpriteRenderer>().sprite = Blank(sprite);
            mark.tag = tag;
            return mark;
        }

        // The event node's fight: the combat scene, its waves read from the event zone's event stages.
        [Scene("Combat Koiland")]
        private static void CombatKoiland() => Combat();
    }
}
