/*
 * Adds stat bonuses to a spawned entity's attributes based on map progress. Awake finds the
 * controller and may force a level. Start then adds one tier's attribute list, picked by map
 * layer, and adds the loop list once for each completed loop. The difficulty filter needs an exact
 * match, so -1 is the only setting that applies on every difficulty.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnerScale : MonoBehaviour
{
    [SerializeField]
    private int difficultyScale = -1;
    [SerializeField]
    private int levelOverride = -1;

    [SerializeField]
    private AttributeController attributeController;

    [SerializeField]
    private List<AttKeyValue> tier1Attributes = new List<AttKeyValue>();

    [SerializeField]
    private List<AttKeyValue> tier2Attributes = new List<AttKeyValue>();

    [SerializeField]
    private List<AttKeyValue> tier3Attributes = new List<AttKeyValue>();

    [SerializeField]
    private List<AttKeyValue> tier4Attributes = new List<AttKeyValue>();

    /// <summary>
    /// Default bonuses that Start applies once per completed loop.
    /// </summary>
    [SerializeField]
    private List<AttKeyValue> loopAttributes = new List<AttKeyValue>() { 
        new AttKeyValue("armor", new AttributeValue(1)),
        new AttKeyValue("hp", new AttributeValue(10)),
        new AttKeyValue("ap", new AttributeValue(3)),
        new AttKeyValue("ad", new AttributeValue(3)),
    };


    private void Awake()
    {
        // An assigned controller takes priority; otherwise the one found on this object is used.
        if (attributeController == null)
        {
            attributeController = gameObject.GetComponentPlugged<AttributeController>();
        }

        // The level is set in Awake, before the bonuses are added in Start.
        if (attributeController && levelOverride != -1)
        {
            attributeController.SetLevel(levelOverride);
        }
    }

    private void Start()
    {
        // When difficultyScale is set, nothing is added unless the current difficulty matches it
        // exactly.
        if (difficultyScale != -1 && difficultyScale != DifficultyManager.Instance.Difficulty)
        {
            return;
        }

        // Uses the same layer thresholds as NodeLayerSplitEffect: 14, 9 and 4.
        if (MapGlobalInfo.actualLayer >= 14)
        {
            tier4Attributes.ForEach(x => attributeController.AddAttributeValue(x.Key, x.Value));
        }
        else if (MapGlobalInfo.actualLayer >= 9)
        {
            tier3Attributes.ForEach(x => attributeController.AddAttributeValue(x.Key, x.Value));
        }
        else if (MapGlobalInfo.actualLayer >= 4)
        {
            tier2Attributes.ForEach(x => attributeController.AddAttributeValue(x.Key, x.Value));
        }
        else
        {
            tier1Attributes.ForEach(x => attributeController.AddAttributeValue(x.Key, x.Value));
        }

        // Loop bonuses repeat once per loop, so currentLoop 2 applies the list twice, giving +20
        // "hp" with the defaults; 0 applies nothing.
        for (int i = 0; i < MapGlobalInfo.currentLoop; i++)
        {
            loopAttributes.ForEach(x => attributeController.AddAttributeValue(x.Key, x.Value));
        }
    }
}
