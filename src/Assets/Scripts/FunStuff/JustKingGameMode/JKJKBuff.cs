/*
 * Sets up an entity for the run mode flagged by the "JustKingRun" PlayerPrefs key and destroys the
 * whole GameObject otherwise. In Start it gives the entity four direction tags, and for each bag
 * item it adds the item's attribute effects and spawns the item's skill as an active child of the
 * entity.
 */
using System.Collections.Generic;
using UnityEngine;

public class JKJKBuff : MonoBehaviour
{
    private EntityController entityController;

    private AttributeController attributeController;

    private bool init;

    private void Awake()
    {
        if (PlayerPrefs.GetInt("JustKingRun", 0) != 1)
        {
            Destroy(gameObject);
            return;
        }

        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        init = true;
    }

    private void Start()
    {
        entityController.Tags.AddRange(new List<string>() { "front", "left", "right", "back" });
        foreach (ItemData item in BagData.Instance.BagItems)
        {
            // Empty bag slots are null and are skipped.
            if (item == null)
                continue;

            foreach (var attribute in item.itemEffects)
            {
                attributeController.AddAttributeValue(attribute.Attribute.Key, attribute.Attribute.Value);
            }

            var skill = item.GetSkill();
            if (skill)
            {
                // The skill copy is parented to the entity's transform and activated in case the
                // prefab is inactive.
                var instSkill = Instantiate(skill, entityController.transform);
                instSkill.SetActive(true);
            }
        }
    }
}
