/*
 * Skill that summons a fan of spear entities around a point above the caster. TrySkill starts the
 * Invokation coroutine. It places invokedSpears spears one after another along a 90° arc of radius
 * 3, mirrored to the caster's facing. Each spear joins the caster's team and is aimed back at the
 * arc centre. On difficulty 2 or higher, Start adds extraSpearsOnWicked once.
 */
using System.Collections;
using UnityEngine;

public class InvokeSpearsSkill : BaseSkill
{
    [SerializeField]
    private int invokedSpears = 5;

    [SerializeField]
    private int extraSpearsOnWicked = 0;

    [SerializeField]
    private Vector3 startingLocation = Vector3.up;

    [SerializeField]
    private Vector2 angle = Vector2.up;
    private float angleTotal = 90;

    [SerializeField]
    private EntityController spearPrefab;

    private float invokeRadius = 3f;
    private float totalInvokeDelay = .6f;

    private EntityController entityController;
    private GraphicsContainer graphicsContainer;

    void Awake()
    {
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }

    protected override void Start()
    {
        base.Start();

        // Runs once per instance, after BaseSkill's own Start, so the extra spears are added a
        // single time.
        if (DifficultyManager.Instance.Difficulty < 2)
            return;

        invokedSpears += extraSpearsOnWicked;
    }

    private IEnumerator Invokation()
    {
        // b is true when angle.x points away from the side the graphics face; when it is false,
        // the step angle and the starting direction's x are flipped. With the default angle (0,1),
        // x is 0, so b is always false.
        bool b = (angle.x > 0 && graphicsContainer.GetLookingSide() < 0) || (angle.x < 0 && graphicsContainer.GetLookingSide() > 0);

        Vector3 direction = angle;
        // With 5 spears each step turns 18°, and the wait between spears is 0.6 / 5 = 0.12 s, so
        // the whole fan takes about 0.6 s.
        float invokeAngle = angleTotal / invokedSpears;
        Vector3 centralPoint = transform.position + startingLocation;

        if (!b)
        {
            invokeAngle *= -1f;
            direction.x *= -1f;
        }

        Quaternion angleAux = Quaternion.AngleAxis(invokeAngle, Vector3.forward);

        for (int i = 0; i < invokedSpears; i++)
        {
            Ray2D ray = new Ray2D(centralPoint, direction);
            // Positions are clamped to the screen, so spears near an edge may sit off the arc.
            Vector2 position = CombatSpawner.Instance.ClampToScreen(ray.GetPoint(invokeRadius));
            direction = angleAux * direction;
            InvokeSpear(position);
            yield return new WaitForSeconds(totalInvokeDelay / invokedSpears);
        }
    }

    private void InvokeSpear(Vector2 position)
    {
        EntityController spear = Instantiate(spearPrefab, position, Quaternion.identity);
        spear.LinkTeam(entityController);
        // Points the spear's right axis from its spawn point back to the arc centre.
        spear.transform.right = transform.position + startingLocation - spear.transform.position;
        // Activation comes after team and facing are set, so a prefab saved inactive is enabled
        // already configured.
        spear.gameObject.SetActive(true);
    }

    public override bool TrySkill(out float cooldown)
    {
        // Each call starts a separate coroutine, so repeated calls run side by side.
        StartCoroutine(Invokation());

        cooldown = 0f;
        return true;
    }
}
