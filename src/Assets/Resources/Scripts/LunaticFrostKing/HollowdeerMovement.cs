/*
 * Moves the hollowdeer between the four screen corners for a limited time. Each move picks a
 * corner different from the last, jitters it by up to 2 units and steers toward it every frame. On
 * first arrival the deer waits up to 10 seconds, and the first positive hit taken there starts a
 * 3-second delay before moving on. After 30 seconds everything is cancelled, and if the damage
 * counter's status is still 0 it becomes 2 and the removal skill is tried.
 */
using System.Collections;
using UnityEngine;

public class HollowdeerMovement : MonoBehaviour
{
    [SerializeField]
    private HollowdeerDamageCounter hollowdeerController;
    [SerializeField]
    private BaseSkill autoDeleteSkill;
    private EntityController entity;
    private Transform myTransform;
    private Health health;
    private GraphicsContainer graphicsContainer;
    private MovementController movementController;
    private Vector2 corner;
    private int lastRoll = -1;
    private float lifetimeDuration = 30f;
    private Coroutine readyCoroutine;
    private Coroutine moveCoroutine;
    private Coroutine damageCoroutine;
    private bool damageReady;

    private void Awake()
    {
        movementController = gameObject.GetComponentPlugged<MovementController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        health = gameObject.GetComponentPlugged<Health>();
        entity = gameObject.GetComponentPlugged<EntityController>();
        myTransform = entity.transform;
    }

    private IEnumerator Start()
    {
        yield return null;
        // The spawn offset serves as one corner; the other three come from flipping its signs.
        corner = CombatSpawner.Instance.SpawnOffset;
        yield return new WaitForSeconds(2f);
        MoveNext();
        // The lifetime counts from the first move, so the deer stops about 32 seconds after Start.
        yield return new WaitForSeconds(lifetimeDuration);
        CancelEverything();
        if (hollowdeerController.Status == 0)
        {
            hollowdeerController.Status = 2;
            autoDeleteSkill?.TrySkill(out _);
        }
    }

    private DamagePayload OnDamageTaken(DamagePayload payload)
    {
        // damageReady lets only the first hit after arrival restart movement; the hit itself
        // passes through unchanged.
        if (!damageReady || payload.Value < 0f)
        {
            return payload;
        }
        damageReady = false;
        damageCoroutine = StartCoroutine(DamageTakenBuffer());
        return payload;
    }

    private IEnumerator DamageTakenBuffer()
    {
        yield return new WaitForSeconds(3f);
        MoveNext();
    }

    private void MoveNext()
    {
        // Cancelling first stops the previous walk and timers and unhooks the damage listener
        // before new ones start.
        CancelEverything();
        Vector2 target = corner;
        int value = Random.Range(0, 4);
        // Rerolls until the corner differs from the previous one; lastRoll starts at -1, so the
        // first roll is always accepted.
        while (lastRoll == value)
        {
            value = Random.Range(0, 4);
        }
        lastRoll = value;
        // Roll 0 keeps the offset, 1 mirrors x, 2 mirrors y and 3 mirrors both.
        target = value switch
        {
            1 => target * new Vector2(-1f, 1f),
            2 => target * new Vector2(1f, -1f),
            3 => target * new Vector2(-1f, -1f),
            _ => target,
        };
        target += Random.insideUnitCircle * 2f;
        target = CombatSpawner.Instance.ClampToScreen(target);
        moveCoroutine = StartCoroutine(MoveToTarget(target));
    }

    private IEnumerator ReadyNext()
    {
        damageReady = true;
        health.OnBeforeDamageDealt += (1, OnDamageTaken);
        yield return new WaitForSeconds(10f);
        MoveNext();
    }

    private IEnumerator MoveToTarget(Vector2 target)
    {
        bool firstReach = true;
        while (true)
        {
            float distance = Vector2.Distance(target, myTransform.position);
            graphicsContainer?.LookAt(target);
            if (distance < 0.15f)
            {
                movementController.Move(Vector2.zero);
                // firstReach keeps ReadyNext from restarting every frame while the deer stays
                // within 0.15 units of the target.
                if (firstReach)
                {
                    readyCoroutine = StartCoroutine(ReadyNext());
                    firstReach = false;
                }
            }
            else
            {
                movementController.Move(target - (Vector2)myTransform.position);
            }
            yield return null;
        }
    }

    private void CancelEverything()
    {
        // The tuple matches the one added in ReadyNext, so this removes that subscription.
        health.OnBeforeDamageDealt -= (1, OnDamageTaken);
        if (moveCoroutine != null)
        {
            StopCoroutine(moveCoroutine);
        }
        if (readyCoroutine != null)
        {
            StopCoroutine(readyCoroutine);
        }
        if (damageCoroutine != null)
        {
            StopCoroutine(damageCoroutine);
        }
    }
}
