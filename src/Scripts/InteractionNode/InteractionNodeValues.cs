/*
 * Parses one interaction text asset line by line into header fields and a set of options. Lines
 * beginning with nodeColor:, onlyInZone:, nodeName: or nodeDescription: fill the fields. Any line
 * that is exactly one of triggerKeys plus one trailing character starts an InteractionNodeTriggers
 * child, which reads the lines that follow. Parsing goes through InteractionNodeData.Instance and
 * ColorManager.Instance, so both must exist first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InteractionNodeValues : MonoBehaviour
{
    public TextAsset nodeDataText;
    public string nodeColor;
    /// <summary>
    /// Default when the text has no onlyInZone line, which makes the node eligible in every zone.
    /// </summary>
    public string onlyInZone = "any";
    public string nodeName;
    public string nodeDescription;
    public List<InteractionNodeTriggers> triggers = new List<InteractionNodeTriggers>();
    /// <summary>
    /// Names of the created triggers; InteractionNodeData matches these against hero tags when it
    /// favours nodes.
    /// </summary>
    public List<string> triggerTags = new();
    public string[] triggerKeys = new string[] {"if-king","if-front","if-right","if-back","if-left",
    "if-rusher","if-hasty","if-tough","if-shadybusiness","if-hothands","if-frenzy","if-protagonist","if-strategist","if-heavenly","if-hero",
    "if-bard","if-rogue","if-berserker","if-knight","if-captain","if-wizard","if-imp","if-archer","if-hoplite","if-ranger","if-cleric","if-paladin",
    "if-cold","if-viking","if-frostwitch",
    "if-deep","if-sharkmancer","if-deepcultist",
    "if-woodlander","if-huntress","if-druid",
    "if-yokai","if-oni","if-ronin","if-wukong",
    "if-plaguedoctor",
    "if-champ","if-slayer","if-cupid","if-thesun","if-artificer",
    "if-lich","if-coolboy","if-biomancer",
    "if-pyro","if-mythic",
    "if-medusa","if-cyclops","if-siren"};

    public void LoadData()
    {
        string result = $"{nodeDataText.text}";

        string[] nodeLines = result.Split('\n');

        for (int i = 0; i < nodeLines.Length; i++)
        {
            if (nodeLines[i].StartsWith("nodeColor:"))
            {
                string aux = InteractionNodeData.Instance.GetOtherPartOfCommand(nodeLines[i], "nodeColor:", nodeColor);
                // The last character of the value is cut off before the colour lookup.
                nodeColor = ColorManager.Instance.GetKeyHex(aux.Substring(0, aux.Length - 1));
            }

            if (nodeLines[i].StartsWith("onlyInZone:"))
            {
                onlyInZone = InteractionNodeData.Instance.GetOtherPartOfCommand(nodeLines[i], "onlyInZone:", onlyInZone);
            }

            if (nodeLines[i].StartsWith("nodeName:"))
            {
                nodeName = InteractionNodeData.Instance.GetOtherPartOfCommand(nodeLines[i], "nodeName:", nodeName);
            }

            if (nodeLines[i].StartsWith("nodeDescription:"))
            {
                nodeDescription = InteractionNodeData.Instance.GetOtherPartOfCommand(nodeLines[i], "nodeDescription:", nodeDescription);
                nodeDescription = ColorManager.Instance.ReplaceColorTags(nodeDescription);
            }

            // Every key is tested against each line; the exact-length check in CheckIfIsTrigger
            // stops a short key like if-deep from also firing on an if-deepcultist line.
            foreach (var item in triggerKeys)
            {
                if (InteractionNodeData.Instance.CheckIfIsTrigger(item, i, nodeLines))
                {
                    CreateTrigger(item, i + 1, nodeLines);
                }
            }
        }
    }

    public void CreateTrigger(string _name, int _indexStart, string[] _lines)
    {
        GameObject newObject = new GameObject(_name, typeof(InteractionNodeTriggers));
        InteractionNodeTriggers newNode = newObject.GetComponent<InteractionNodeTriggers>();
        newNode.trigger = _name.Replace(@"\n", "\n");

        newNode.transform.parent = transform;
        // The trigger reads from _indexStart, the line after its tag, and gets its position from
        // the list count before it is added.
        newNode.LoadTrigger(_indexStart, _lines, triggers.Count);

        triggers.Add(newNode);
        triggerTags.Add(newNode.trigger);
    }
}
