/*
 * Skill that spawns quantity copies of a directional effect on a circle of radius 2 around its own
 * position. It starts straight below and steps 360 / quantity degrees about the z axis. It always
 * reports success with no cooldown.
 */
using UnityEngine;

public class SummonHellhounds : BaseSkill
{
    [SerializeField]
    private InvokeDirectionalEffect invokeDirectional = null;

    [SerializeField]
    private int quantity = 6;

    private EntityController entityController;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }

    private Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot; // get point direction relative to pivot
        dir = Quaternion.Euler(angles) * dir; // rotate it
        point = dir + pivot; // calculate rotated point

        return point; // return it
    }

    public override bool TrySkill(out float cooldown)
    {
        // Example: 6 gives 60° steps, six points evenly around the circle; with 0 the loop never
        // runs and nothing spawns.
        var angle = 360f / quantity;

        var position = this.transform.position + (Vector3.down * 2);

        for (int i = 0; i < quantity; i++)
        {
            invokeDirectional.InvokeAtPosition(position, entityController, this.gameObject);

            // Each step rotates the previous point again, so the point advances by angle per spawn
            // around the same pivot.
            position = RotatePointAroundPivot(position, transform.position, new Vector3(0f, 0f, angle));
        }

        OnSkillActivated?.Invoke();

        cooldown = 0f;
        return true;
    }
}
