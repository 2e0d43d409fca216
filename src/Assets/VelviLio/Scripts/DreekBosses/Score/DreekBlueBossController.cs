/*
 * Runs the blue boss. Awake subscribes to death, and Start adds bonus hp from the accumulated
 * scores. The ultimate locks skills and movement, blinks, fires bursts of corgi storm and then
 * unlocks. On a second-phase death it applies achievement progress for perfect blue or neither
 * scores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DreekBlueBossController : IDreekBossController
{
    [SerializeField] BaseSkill blinkSkill;
    [SerializeField] BaseSkill corgiStormSkill;

    MovementController movementController;

    bool secondTimeFlag = false;

    public override void Awake()
    {
        base.Awake();
        movementController = gameObject.GetComponentPlugged<MovementController>();

        health.OnDiedEvent += OnDeath;
    }

    private void Start()
    {
        // Each blue or neither score point adds 20 hp, so scores of 3 and 2 add 100 hp.
        int bossHPAdition = (DreekProgressController.BlueScoreAccumulated + DreekProgressController.NeitherScoreAccumulated) * 20;
        attributeController.AddAttributeValue("hp", new AttributeValue(bossHPAdition, 0));
    }

    protected override IEnumerator UltimateCoroutine()
    {
        skillController.Stop();
        skillController.Locked = true;
        movementController.LockMovement(false);
        
        blinkSkill.TrySkill(out _);
        yield return new WaitForSeconds(1.5f);

        // Three bursts of four casts each, 0.2 s apart, give up to twelve casts.
        for (int juke = 0; juke < 3; juke++)
        {
            for (int i = 0; i < 4; i++)
            {
                corgiStormSkill.TrySkill(out _);
            }
            yield return new WaitForSeconds(0.2f);
        }

        // The first ultimate unlocks at once and sets the flag; every later one keeps the lock for
        // 4 s more.
        if (secondTimeFlag)
        {
            yield return new WaitForSeconds(4);
        }
        else
        {
            secondTimeFlag = true;
        }

        skillController.Locked = false;
        skillController.Refresh(true);
        movementController.UnlockMovement();
    }

    void OnDeath(Health health)
    {
        if (!isSecondPhase) { return; }
        if (DreekProgressController.BlueScorePerfect)
        {
            AchievementManager.Instance?.ApplyProgress("MaxZeus", 1);
        }
        if(DreekProgressController.NeitherScorePerfect)
        {
            AchievementManager.Instance?.ApplyProgress("MaxNoone", 1);
        }
    }
}
