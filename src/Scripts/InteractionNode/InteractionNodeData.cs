/*
 * Loads every interaction text asset under Resources into its own child InteractionNodeValues
 * object, then hands out one node at a time from a shrinking pool of candidates. The pool is
 * refilled from the full list whenever it runs dry. A drawn node stays current, and is returned
 * again on every request, until CompleteNode clears it. The pool and the current node are
 * persisted by name through WickedSaveManager. Loaded values go into separate saved fields and
 * only reach live state when LoadNodesToPick is called.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class InteractionNodeData : MonoBehaviour, IWickedSaveable
{
    [SerializeField] public string activeEventKey = "KoiEvent";
    [SerializeField] public string activeEventScene = "Combat Koiland";

    [SerializeField] public List<InteractionNodeValues> nodeDataList;
    /// <summary>
    /// Remaining candidates for the next draw; each drawn node is removed, so a node repeats only
    /// after the pool has been refilled from nodeDataList.
    /// </summary>
    private List<InteractionNodeValues> nodesToPick = new();
    /// <summary>
    /// Last loaded or saved copy of the pool, applied to nodesToPick only by LoadNodesToPick.
    /// </summary>
    private List<InteractionNodeValues> savedNodesToPick = new();
    /// <summary>
    /// Compared against an integer roll from 0 to 99, so 50 gives a 50 in 100 chance of trying to
    /// favour nodes tied to the current heroes.
    /// </summary>
    [SerializeField] private float percentageChanceToForceInteraction = 50f;

    [SerializeField] public bool forceStartWithInteractions;
    [SerializeField] public bool singleNodeTree;
    [SerializeField] public bool activateEventNode;
    [SerializeField] public bool eventOverlaysActive;
    [SerializeField] public GameObject eventOverlayImage;
    [SerializeField] public GameObject eventOverlaySprite;

    private InteractionNodeValues currentNode;
    /// <summary>
    /// Last loaded or saved current node, restored by LoadNodesToPick.
    /// </summary>
    private InteractionNodeValues savedCurrentNode;

    public static InteractionNodeData Instance;

    private void Awake()
    {

        // A second copy destroys itself, so the persistent first instance keeps its parsed nodes
        // and its pool.
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private IEnumerator Start()
    {
        // Here we will load all the data necessary for the interaction nodes

        // We need to load all the data from the string assets

        Object[] nodesTextData = Resources.LoadAll("Interactions/", typeof(TextAsset));

        // Each asset becomes its own child GameObject; LoadData parses it through Instance, which
        // Awake has already set.
        foreach (var item in nodesTextData)
        {
            GameObject newObject = new(item.name, typeof(InteractionNodeValues));
            InteractionNodeValues newNode = newObject.GetComponent<InteractionNodeValues>();
            newNode.nodeDataText = ((TextAsset)item);

            newNode.transform.parent = transform;
            newNode.LoadData();

            nodeDataList.Add(newNode);
        }
        PopulatePossibleNodesList();

        // The two empty frames delay LoadAndRegister, which uses WickedSaveManager.Instance, until
        // after this frame and the next.
        yield return null;
        yield return null;

        LoadAndRegister();
    }
    /// <summary>
    /// Until CompleteNode runs, repeated calls return the same node. Otherwise nodes are drawn and
    /// removed from the pool until one fits the zone: onlyInZone starting with any fits everywhere,
    /// the others only when MapGlobalInfo.zone is the named zone. Rejected nodes are consumed from
    /// the pool too.
    /// </summary>
    public InteractionNodeValues GetRandomNodeInteraction()
    {
        if (currentNode)
        {
            return currentNode;
        }

        bool hasValidNode = false;
        InteractionNodeValues result = null;
        while (!hasValidNode)
        {
            int index = PercentageChanceToForceInteractions(percentageChanceToForceInteraction);
            result = nodesToPick[index];
            nodesToPick.RemoveAt(index);

            // Prefix checks, so any characters after the zone word in the text line do not affect
            // the match.
            if (result.onlyInZone.StartsWith("any"))
            {
                hasValidNode = true;
            }

            if (result.onlyInZone.StartsWith("forest"))
            {
                if (MapGlobalInfo.zone == ZoneId.Forest)
                {
                    hasValidNode = true;
                }
            }


            if (result.onlyInZone.StartsWith("frost"))
            {
                if (MapGlobalInfo.zone == ZoneId.Frost)
                {
                    hasValidNode = true;
                }
            }

            if (result.onlyInZone.StartsWith("deep"))
            {
                if (MapGlobalInfo.zone == ZoneId.Deep)
                {
                    hasValidNode = true;
                }
            }

            if (result.onlyInZone.StartsWith("koiland"))
            {
                if (MapGlobalInfo.zone == ZoneId.Koiland)
                {
                    hasValidNode = true;
                }
            }

            if (result.onlyInZone.StartsWith("dreek"))
            {
                if (MapGlobalInfo.zone == ZoneId.Dreek)
                {
                    hasValidNode = true;
                }
            }

            // Refilling inside the loop lets the search go on after every candidate has been
            // drawn, and also puts back nodes rejected for the wrong zone.
            if (nodesToPick.Count == 0)
            {
                PopulatePossibleNodesList();
            }
        }

        currentNode = result;

        // Saving right after choosing persists the pick, so the same node is current again after a
        // reload.
        WickedSaveManager.Instance.SaveAll();
        return result;
    }
    public void CompleteNode()
    {
        currentNode = null;
    }

    /// <summary>
    /// Returns an index into nodesToPick. On a successful roll it collects the indices of nodes
    /// whose trigger tags match a party hero. An index is added once per matching hero, so a node
    /// matching two heroes comes out twice as often. With no matches, or a failed roll, any index
    /// is equally likely.
    /// </summary>
    public int PercentageChanceToForceInteractions(float _chance)
    {
        if (Random.Range(0, 100) < _chance)
        {
            List<string> heroTags = new List<string>();

            // Empty hero slots and heroes whose name starts with King are skipped.
            foreach (var item in PartyData.Instance.HeroesRework)
            {
                if (item && !item.Name.StartsWith("King"))
                {
                    // Builds the same form as the node trigger keys, e.g. a hero named Ab Cd gives
                    // if-abcd.
                    string heroName = "if-" + item.Name.ToLower().Replace(" ", "");
                    heroTags.Add(heroName);
                }
            }

            List<int> chosenIndex = new List<int>();
            for (int i = 0; i < nodesToPick.Count; i++)
            {
                foreach (var item in heroTags)
                {
                    if (nodesToPick[i].triggerTags.Contains(item))
                    {
                        chosenIndex.Add(i);
                    }
                }
            }

            if (!chosenIndex.IsEmpty())
            {
                return chosenIndex.Random();
            }
            else
            {
                return Random.Range(0, nodesToPick.Count);
            }
        }
        else
        {
            return Random.Range(0, nodesToPick.Count);
        }
    }

    public void PopulatePossibleNodesList()
    {
        nodesToPick.Clear();
        foreach (InteractionNodeValues node in nodeDataList)
        {
            nodesToPick.Add(node);
        }
    }

    /// <summary>
    /// Returns everything after the prefix, trailing characters included, or _default when the line
    /// does not start with it; e.g. line nodeName:Camp with command nodeName: gives Camp.
    /// </summary>
    public string GetOtherPartOfCommand(string _line, string _command, string _default)
    {
        if (_line.StartsWith(_command))
        {
            string nodeName = _line.Substring(_command.Length, _line.Length - _command.Length);
            return nodeName;
        }

        return _default;
    }

    /// <summary>
    /// True only when the line is the trigger followed by exactly one character, such as a carriage
    /// return left by splitting on '\n'. For a line if-deepcultist plus that character,
    /// if-deepcultist matches but if-deep does not, because the lengths differ.
    /// </summary>
    public bool CheckIfIsTrigger(string _trigger, int _index, string[] _lines)
    {
        if (_lines[_index].StartsWith(_trigger) && _lines[_index].Length - 1 == _trigger.Length)
        {
            return true;
        }

        return false;
    }

    public string GetKey()
    {
        return "InteractionNodeData";
    }

    // ================================  SAVING  ================================================
    public void LoadAndRegister()
    {
        WickedSaveManager.Instance.RegisterSaveable(this);

        var data = new JObject();
        if (WickedSaveManager.Instance.Data.TryGetValue(GetKey(), out var outer))
        {
            data = (JObject)outer;
        }

        // With no stored entry, both saved fields are left as they are.
        if (data.Count == 0) return;

        if (data.TryGetValue("nodesToPick", out var json))
        {
            JArray nodeNamesAux = (JArray)json;

            savedNodesToPick.Clear();
            // Keeps the nodes, in nodeDataList order, whose names appear in the saved array; saved
            // names with no loaded node are dropped.
            savedNodesToPick = nodeDataList.Where(x => nodeNamesAux.Any(t => (string)t == x.nodeName)).ToList();

            // A saved pool that matches nothing falls back to the full list, and this also refills
            // the live pool.
            if (savedNodesToPick.IsEmpty())
            {
                PopulatePossibleNodesList();
                savedNodesToPick = new(nodesToPick);
            }
        }

        if (data.TryGetValue("currentNode", out var jsonTwo))
        {
            string nodeNameAux = (string)jsonTwo;
            // FirstOrDefault yields null when no loaded node carries the stored name.
            savedCurrentNode = nodeDataList.Where(x => x.nodeName == nodeNameAux).FirstOrDefault();
        }
    }

    /// <summary>
    /// Besides building the JSON, it copies the live pool and current node into the saved fields,
    /// so a later LoadNodesToPick returns to the state at this save.
    /// </summary>
    public JObject GetSavableData()
    {
        savedNodesToPick.Clear();
        savedNodesToPick.AddRange(nodesToPick);

        JArray nodeNames = new();
        foreach (var item in nodesToPick.Select(x => x.nodeName))
        {
            nodeNames.Add(JToken.FromObject(item));
        }

        var data = new JObject();
        data.Add("nodesToPick", nodeNames);
        // The current node is stored by name, or as an empty string when there is none.
        data.Add("currentNode", currentNode ? currentNode.nodeName : "");

        savedCurrentNode = currentNode;

        return data;
    }

    /// <summary>
    /// Replaces live state with the last snapshot made by LoadAndRegister or GetSavableData.
    /// </summary>
    public void LoadNodesToPick()
    {
        nodesToPick.Clear();
        nodesToPick.AddRange(savedNodesToPick);
        currentNode = savedCurrentNode;
    }
    /// <summary>
    /// Starts a fresh cycle: every node goes back in the pool and no node is current.
    /// </summary>
    public void ClearNodesToPick()
    {
        PopulatePossibleNodesList();
        currentNode = null;
    }
}
