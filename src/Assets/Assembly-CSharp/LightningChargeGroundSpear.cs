/*
 * Finds skill objects within radius of itself and keeps those tagged "dreekspear". It calls
 * Activate on each one's DreekRedGroundSpearController; target and owner are not used.
 */
using System.Linq;

using UnityEngine;

public class LightningChargeGroundSpear : EffectBase
{
    [SerializeField]
    private float radius = 2f;

    /// <summary>
    /// Shows the search radius in the editor when selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        var found = TargetSelectionHelper.GetAllSkillsInRadius(transform.position, radius, out var list, -1, false);

        if (!found) return;

        list = list.Where(x => x.IsOfTag("dreekspear")).ToList();

        if (list.IsEmpty()) return;

        foreach (var hit in list)
        {
            // Each tagged hit must carry a DreekRedGroundSpearController; spears already triggered
            // ignore the call.
            hit.GetComponent<DreekRedGroundSpearController>().Activate();
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
