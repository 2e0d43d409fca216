/*
 * Adds amount to the entity's "arcaneRune" attribute and keeps one spawner object per point of
 * that attribute, laid out in an arc around this object. If the attribute is already positive when
 * an instance starts, that instance only adds its amount and destroys itself, leaving the display
 * to the instance already listening. Otherwise it subscribes to attribute changes and rebuilds the
 * spawners on each "arcaneRune" change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemOrbs : MonoBehaviour
{
    [SerializeField] private int amount = 3;
    [SerializeField] private bool specialPriority;
    [SerializeField] private ArcaneRuneProjectileSpawner arcaneSpawnerPrefab;
    [SerializeField] private Transform positionsPivot;
    [SerializeField] private List<ArcaneRuneProjectileSpawner> floatingPositions = new List<ArcaneRuneProjectileSpawner>();
    
    private AttributeController attributeController;

    private IEnumerator Start()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        
        // Instances without specialPriority wait one frame before checking, so priority instances
        // that start in the same frame check and register first.
        if(!specialPriority) yield return null;

        if (attributeController.GetAttribute("arcaneRune").Value > 0)
        {
            attributeController.AddAttributeValue("arcaneRune", new AttributeValue(amount, 0));
            Destroy(gameObject);
            yield break;
        }
        
        // The subscription comes before the add, so a change event raised by the add reaches
        // UpdateCount.
        attributeController.OnAttributeChange += UpdateCount;
        
        attributeController.AddAttributeValue("arcaneRune", new AttributeValue(amount, 0));
    }

    private void UpdateCount(string attKey)
    {
        if (attKey != "arcaneRune") return;
        var count = attributeController.GetAttribute("arcaneRune").Value;

        // All spawners are destroyed and recreated on every change, rather than adjusted by the
        // difference.
        foreach (var removeable in floatingPositions)
        {
            Destroy(removeable.gameObject);
        }
        floatingPositions.Clear();

        // One spawner per point. A count of 3 gives 3 spawners, and a count of 0 gives none.
        for (var i = 0; i < count; i++)
        {
            var floating = Instantiate(arcaneSpawnerPrefab, positionsPivot);
            floatingPositions.Add(floating);
            floating.gameObject.SetActive(true);
        }
        
        UpdatePositions();
    }

    private void UpdatePositions()
    {
        var direction = Vector2.up;
        var offset = Vector3.zero;
        var range = 120f;
        var heightMinimal = 0.65f;

        // The step is 120 degrees split by the spawner count. With 3 spawners the step is 40, and
        // they sit at 0, 40 and 80 degrees from straight up. With no spawners the loop below never
        // runs.
        var angle = range / floatingPositions.Count;
        
        var lookingVector = direction;
        var origin = transform.position + offset;

        // A positive turn about the Z axis moves each direction from up toward the left.
        var q = Quaternion.AngleAxis(angle, Vector3.forward);
        
        for (var i = 0; i < floatingPositions.Count; i++)
        {
            var ray = new Ray2D(origin,lookingVector);
            // Each spawner sits 0.65 units from the origin along the current direction.
            Vector3 position = ray.GetPoint(heightMinimal);
            floatingPositions[i].transform.position = position;
            // Points each spawner's local right axis back at the center.
            floatingPositions[i].transform.right = origin - position;
            lookingVector = q * lookingVector;
        }
    }
}
