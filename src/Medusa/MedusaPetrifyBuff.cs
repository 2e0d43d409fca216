/*
 * Petrify debuff that lasts Duration seconds, and each Stack gives it a fresh duration. While it
 * is active, a trigger meter fills each frame, and every timeForTrigger seconds it calls
 * MedusaPetrifyManager.EffectsComplete. After it expires, the meter drains at double speed and
 * then the buff removes itself. It also kills the target once health falls to ExecutePercent or
 * below, announcing a petrify only for targets without the boss tag.
 */
using System.Collections;
using UnityEngine;

public class MedusaPetrifyBuff : BuffBase
{
    public float Duration = .2f;
    public float ExecutePercent = .15f;

    /// <summary>
    /// Absolute Time.time at which the active phase ends.
    /// </summary>
    private float timer;

    private EntityController targetEntity;
    private EntityController ownerEntity;
    private BuffController controller;
    private BuffIcon icon;
    private Health health;

    private Coroutine maintainerCoroutine = null;

    private float timeForTrigger = 5f;
    /// <summary>
    /// Seconds built up toward the next PetrifyCast. The field survives Stack, so refreshing the
    /// buff keeps its progress.
    /// </summary>
    private float triggerCastReady = 0f;
    private float executePercentBoss = .05f;

    public MedusaPetrifyBuff()
    {
        Id = "MedusaPetrifyBuff";
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        ownerEntity = owner;

        targetEntity = controller.GetComponent<EntityController>();

        // Boss targets use the 5% threshold, which overrides any ExecutePercent set by the caller.
        if (targetEntity.IsOfTag("boss")) ExecutePercent = executePercentBoss;

        health = controller.GetComponent<Health>();
        health.OnChangedEvent += ExecuteCheck;

        MedusaPetrifyManager.PlaySoundStart();

        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
            icon.SetCounter(Mathf.FloorToInt(1f), true);
        }

        // When Duration is 0 or less no coroutine runs, and this class never calls RemoveBuff.
        if (Duration > 0)
        {
            maintainerCoroutine = controller.StartCoroutine(BuffMaintainer());
        }

        return true;
    }

    public override void Deactivate()
    {
        health.OnChangedEvent -= ExecuteCheck;
    }

    public override void Stack(BuffBase newInstance)
    {
        // Restarting the coroutine resets timer to Time.time + Duration.
        if (maintainerCoroutine != null) controller.StopCoroutine(maintainerCoroutine);
        maintainerCoroutine = controller.StartCoroutine(BuffMaintainer());
    }

    private IEnumerator BuffMaintainer()
    {
        timer = Time.time + Duration;

        while (Time.time < timer)
        {
            // Example: 5 seconds of continuous buffing triggers one cast, and any time past 5
            // seconds carries over.
            triggerCastReady += Time.deltaTime;

            if (triggerCastReady >= timeForTrigger)
            {
                PetrifyCast();
                triggerCastReady -= timeForTrigger;
            }

            if (icon)
            {
                // The counter shows progress as a percentage; 2.5 s out of 5 shows 50.
                icon.SetCounter(Mathf.FloorToInt(100f * (triggerCastReady / timeForTrigger)), false);
            }

            yield return null;
        }

        while (triggerCastReady > 0)
        {
            // Drains twice as fast as it fills, so 2.5 s of progress empties in 1.25 s.
            triggerCastReady -= Time.deltaTime * 2f;
            if (icon)
            {
                icon.SetCounter(Mathf.FloorToInt(100f * (triggerCastReady / timeForTrigger)), false);
            }

            yield return null;
        }

        controller.RemoveBuff(Id);
    }

    private void PetrifyCast() => MedusaPetrifyManager.EffectsComplete(targetEntity, ownerEntity);

    private void ExecuteCheck(float value)
    {
        // Only positive values from OnChangedEvent trigger the check. Example: with ExecutePercent
        // 0.15, the target dies at 15% health or below.
        if (value <= 0 || health.GetPercentage() > ExecutePercent) return;

        health.Die();

        // Boss targets are killed without raising the petrify event.
        if (!targetEntity.IsOfTag("boss")) MedusaPetrifyManager.PetrifyTarget(health);
    }
}
