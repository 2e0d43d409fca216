/*
 * Boss controller for the red Dreek fight, built on the IDreekBossController base. It raises hp
 * from stored progress scores and runs a scripted ultimate of blinks and storm spears. On a
 * second-phase death it grants achievements for perfect scores.
 */
using System.Collections;
using UnityEngine;

public class DreekRedBossController : IDreekBossController
{
    [SerializeField]
    private BaseSkill blinkSkill;

    [SerializeField]
    private BaseSkill stormSpearSkill;

    private GraphicsContainer graphicsContainer;
    private MovementController movementController;

    private bool secondTimeFlag;

    public override void Awake()
    {
        base.Awake();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        movementController = gameObject.GetComponentPlugged<MovementController>();

        // health comes from the base class and is read after base.Awake has run.
        health.OnDiedEvent += OnDeath;
    }

    private void Start()
    {
        // Example: red 3 and neither 2 accumulated give (3 + 2) * 20 = 100, added to hp as an
        // extra AttributeValue.
        var score = (DreekProgressController.RedScoreAccumulated + DreekProgressController.NeitherScoreAccumulated) * 20;

        attributeController.AddAttributeValue("hp", new AttributeValue(score, 0));
    }

    protected override IEnumerator UltimateCoroutine()
    {
        // The ultimate first strips any DreekBlock buff, halts and locks normal skills and locks
        // movement, so only this script drives the boss.
        buffController.RemoveBuff("DreekBlock");

        skillController.Stop();
        skillController.Locked = true;

        movementController.LockMovement(false);

        // Four rounds of blink, 1 s, storm spear, 0.26 s, facing world origin, then 1.25 s: 2.51 s
        // per round, about 10 s in all before the final blink.
        for (int i = 0; i < 4; i++)
        {
            blinkSkill.TrySkill(out _);

            yield return new WaitForSeconds(1f);

            stormSpearSkill.TrySkill(out _);

            yield return new WaitForSeconds(0.26f);

            graphicsContainer.LookAt(Vector3.zero, true);

            yield return new WaitForSeconds(1.25f);
        }

        blinkSkill.TrySkill(out _);

        yield return new WaitForSeconds(1.26f);

        movementController.UnlockMovement();

        // Second time wait longer time
        if (secondTimeFlag)
        {
            yield return new WaitForSeconds(5f);
        }
        else
        {
            secondTimeFlag = true;
        }

        // The first ultimate only sets the flag; every later one holds 5 s more before skills
        // unlock and are refreshed.
        skillController.Locked = false;
        skillController.Refresh(true);
    }

    private void OnDeath(Health health)
    {
        // Achievements count only for a death in the second phase, and each perfect score grants
        // its own.
        if (!isSecondPhase) return;

        if (DreekProgressController.RedScorePerfect)
        {
            AchievementManager.Instance?.ApplyProgress("MaxAres", 1);
        }

        if (DreekProgressController.NeitherScorePerfect)
        {
            AchievementManager.Instance?.ApplyProgress("MaxNoone", 1);
        }
    }
}
