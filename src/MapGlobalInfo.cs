/*
 * Static holder for the map run's progress: the current layer, act, loop, node type, node
 * interaction and zone. ProgressToLayer records each node entered, and reaching layer 9 moves to
 * the next act and discards the current map structure. PrepareLoop jumps straight to act 2, layer
 * 9, steps the zone through a fixed five-zone cycle and tells ZonesManager about it. Dreek zone
 * setup runs from both paths. GetSavableData and LoadSavableData write and read all seven fields
 * under the same key names.
 */
using BRAVETOR.Levels;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class MapGlobalInfo
{
    /// <summary>
    /// Only ResetLayerProgress, ProgressToLayer, PrepareLoop and LoadSavableData can change this.
    /// </summary>
    public static int actualLayer {get; private set;} = 0;
    public static int maxLayer = 1;
    public static int actualAct {get; private set;} = 1;
    public static int currentLoop = 0;
    public static Interaction nodeInteraction = Interaction.Default;
    public static NodeTypes actualNode = NodeTypes.Combat;
    public static ZoneId zone = ZoneId.Noone;
    
    /// <summary>
    /// Leaves zone, maxLayer, actualNode and nodeInteraction as they are, so callers that need a
    /// fresh zone must set it separately.
    /// </summary>
    public static void ResetLayerProgress()
    {
        actualLayer = 0;
        actualAct = 1;
        currentLoop = 0;
    }

    public static void ProgressToLayer(MapNode node)
    {
        actualLayer = node.Layer;
        actualNode = node.Type;
        // Layer 9 triggers the act change here. PrepareLoop writes layer 9 directly without
        // calling this method, so it does not add a second act increment.
        if (actualLayer == 9)
        {
            actualAct++;

            MapProgress.Instance.mapStructure = null;

            if (zone == ZoneId.Dreek) DreekProgressController.SetUpNext();
        }
    }

    /// <summary>
    /// Sets act and layer outright rather than advancing them. For example, nextLoop 2 from Frost
    /// gives act 2, layer 9, loop 2, zone Deep.
    /// </summary>
    public static void PrepareLoop(int nextLoop)
    {
        actualAct = 2;
        actualLayer = 9;
        currentLoop = nextLoop;


        zone = zone switch
        {
            ZoneId.Forest => ZoneId.Frost,
            ZoneId.Frost => ZoneId.Deep,
            ZoneId.Deep => ZoneId.Koiland,
            ZoneId.Koiland => ZoneId.Dreek,
            ZoneId.Dreek => ZoneId.Forest,
            _ => ZoneId.Forest
        };

        // Dreek setup runs before ZonesManager is given the new zone.
        if (zone == ZoneId.Dreek) DreekProgressController.SetUpNext();
        ZonesManager.Instance.SetLoopZone(zone);
    }

    public static void SetMaxLayer(int value)
    {
        maxLayer = value;
    }

    #region Save

    public static string GetSaveKey()
    {
        return "MapGlobalInfo";
    }

    /// <summary>
    /// Every key is optional. A missing key keeps the field's current value, so a partial save only
    /// overwrites what it contains.
    /// </summary>
    public static void LoadSavableData(JObject data)
    {
        var debug = false;

        if (data.TryGetValue("actualLayer", out var value)) {
            actualLayer = (int)value;
            if (debug) Debug.Log("MapGlobalInfo actualLayer: " + actualLayer);
        }
        if (data.TryGetValue("maxLayer", out value)) {
            maxLayer = (int)value;
            if (debug) Debug.Log("MapGlobalInfo maxLayer: " + maxLayer);
        }

        if (data.TryGetValue("actualAct", out value)) {
            actualAct = (int)value;
            if (debug) Debug.Log("MapGlobalInfo actualAct: " + actualAct);
        }
        if (data.TryGetValue("nodeInteraction", out value)) {
            nodeInteraction = value.ToObject<Interaction>();
            if (debug) Debug.Log("MapGlobalInfo nodeInteraction: " + nodeInteraction);
        }
        if (data.TryGetValue("actualNode", out value)) {
            actualNode = value.ToObject<NodeTypes>();
            if (debug) Debug.Log("MapGlobalInfo actualNode: " + actualNode);
        }
        if (data.TryGetValue("zone", out value)) {
            zone = value.ToObject<ZoneId>();
            if (debug) Debug.Log("MapGlobalInfo zone: " + zone);
        }  
        if (data.TryGetValue("currentLoop", out value)) {
            currentLoop = (int)value;
        }
    }

    public static JObject GetSavableData()
    {
        // The keys must match the names LoadSavableData looks up, or those fields are silently
        // skipped on load.
        var data = new JObject();
        data.Add("actualLayer", actualLayer);
        data.Add("maxLayer", maxLayer);
        data.Add("actualAct", actualAct);
        data.Add("nodeInteraction", JToken.FromObject(nodeInteraction));
        data.Add("actualNode", JToken.FromObject(actualNode));
        data.Add("zone", JToken.FromObject(zone));
        data.Add("currentLoop", currentLoop);
        return data;
    }

    #endregion
}
