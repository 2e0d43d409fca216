/*
 * A skill that spawns an active copy of deadlySummon at the king's position, with zero cooldown,
 * and fails when no king instance exists.
 */
using UnityEngine;

public class KrakenDeadly : BaseSkill
{
    [SerializeField]
    private GameObject deadlySummon;

    public override bool TrySkill(out float cooldown) {
        cooldown = 0f;
        var controller = KingController.Instance;

        if (!controller) { return false; }

        // The copy is activated explicitly, so the template may be kept inactive.
        var waveObject = Instantiate(deadlySummon, controller.transform.position, Quaternion.identity);
        waveObject.SetActive(true);

        return true;
    }
}
