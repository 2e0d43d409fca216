/*
 * Tracks a boulder's state and ends it either when it is grabbed or when it is triggered. If
 * autoTriggerTimer is positive, Start schedules Trigger after that many seconds. Grabbed cancels
 * the schedule, hides the object and invokes onGrab. Trigger marks the boulder grabbed only when
 * it is fragile, then runs endingSkill. GetTargeter gives rocks a penetrating targeter and
 * everything else a single-hit one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CyclopsBoulderController : MonoBehaviour
{
    [SerializeField] private float autoTriggerTimer = -1;
    [SerializeField] private BaseSkill endingSkill;
    public EntityController EntityController;
    public bool IsFragile = false;
    public bool IsGrabbed = false;
    public bool IsPerfect = false;
    public bool IsRock = true;
    public System.Action onGrab;
    public SpriteRenderer SpriteRenderer;

    private Coroutine autoTriggerCoroutine;

    private void Start()
    {
        StartAutoTrigger();
    }

    /// <summary>
    /// Each call starts a new delay coroutine and keeps only the latest handle, which Grabbed
    /// stops.
    /// </summary>
    public void StartAutoTrigger()
    {
        if (autoTriggerTimer > 0)
            autoTriggerCoroutine = StartCoroutine(AutoTrigger());
    }

    public ProjectileTargeter GetTargeter()
    {
        return IsRock ? new PenetrationTargeter() : new SingleTargeter();
    }

    public void Grabbed()
    {
        if (autoTriggerCoroutine != null) StopCoroutine(autoTriggerCoroutine);
        IsGrabbed = true;
        gameObject.SetActive(false);
        onGrab?.Invoke();
    }

    private IEnumerator AutoTrigger()
    {
        yield return new WaitForSeconds(autoTriggerTimer);
        Trigger();
    }

    public void Trigger()
    {
        IsGrabbed = IsFragile;
        endingSkill?.TrySkill(out var t);
    }
}
