/*
 * Raises this entity's attributes in Awake. It either copies the spawner's attribute controller
 * once, if a spawner exists, or adds the loop stats once per completed loop. Example: at loop 3
 * the loop stats are added three times, each scaled by scale; at loop 0 nothing is added.
 */
using UnityEngine;

public class LoopAttributeScaler : MonoBehaviour
{
    [SerializeField] private bool getNanaStats;
    [SerializeField] private float scale = 1;
    private AttributeController attributeController;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        if (getNanaStats)
        {
            if (CombatSpawner.Instance) attributeController.AddFullAttributes(CombatSpawner.Instance.GetAttributeController(false), scale);
        }
        else
        {
            for (int i = 0; i < MapGlobalInfo.currentLoop; i++)
            {
                attributeController.AddFullAttributes(TooltipAttributeOperator.LoopStats, scale);
            }
        }
    }
}
