/*
 * Runs a stacking damage-over-time effect on the entity whose BuffController activates it. After
 * activation a one-second clock loops: two ticks deal the flat DamageBase, and every third tick
 * deals the larger DamageAccumulated burst tagged with the owner's party position. When a new
 * instance stacks in, it raises DamageBase once per distinct owner, grows the burst, and pushes
 * the deadline back. When time runs out, the clock deals any pending burst and removes the buff by
 * Id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class ImpDoTBuff : BuffBase
{
    public EntityController owner;
    public static string StaticId = "ImpBurn";

    public float DamageBase = 1f;
    /// <summary>
    /// A negative value means the amount has not been set yet, so Activate replaces it with
    /// DamageBase.
    /// </summary>
    public float DamageAccumulated = -1f;
    public float Duration = 6f;

    int partyPosition = -1;
    /// <summary>
    /// posAux and dmgAux are parallel lists that share an index: the party position of each
    /// contributing owner and the highest DamageBase that owner has applied.
    /// </summary>
    List<int> posAux = new List<int>();
    List<float> dmgAux = new List<float>();

    /// <summary>
    /// This is an absolute Time.time deadline, not a remaining duration, so Stack can extend it
    /// while the clock is running.
    /// </summary>
    float timer;
    BuffController controller;

    BuffIcon icon;
    Coroutine clockCoroutine;
    Health health;

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        health = buffController.GetComponent<Health>();

        // For example, a first application with DamageBase 3 and no preset burst starts the burst
        // at 3.
        if (DamageAccumulated < 0f)
            DamageAccumulated = DamageBase;

        // Without an owner nothing is recorded, partyPosition stays -1, and the progress loop in
        // Clock has no entries to credit.
        if (owner)
        {
            partyPosition = owner.GetPartyDataPosition();
            posAux.Add(partyPosition);
            dmgAux.Add(DamageBase);
        }

        // With a Duration of zero or less no clock starts, so this buff deals no damage and never
        // removes itself.
        if (Duration > 0f)
            clockCoroutine = buffController.StartCoroutine(Clock());

        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
            icon.SetCounter(Mathf.FloorToInt(this.DamageAccumulated), true);
        }

        return true;
    }

    public override void Deactivate()
    {
        if (clockCoroutine != null)
            controller.StopCoroutine(clockCoroutine);
    }


    /// <summary>
    /// If owner A applies 3 and then 5, DamageBase rises by 2 to 5 and A's entry becomes 5. A later
    /// 4 from A changes nothing. A 2 from a new owner B raises DamageBase to 7.
    /// </summary>
    public override void Stack(BuffBase newInstance)
    {
        var buff = (ImpDoTBuff)newInstance;

        if (buff.owner)
        {
            var index = posAux.FindIndex(x => x == buff.owner.GetPartyDataPosition());
            if (index < 0)
            {
                this.DamageBase += buff.DamageBase;
                posAux.Add(buff.owner.GetPartyDataPosition());
                dmgAux.Add(buff.DamageBase);
            }
            else
            {
                if (buff.DamageBase > dmgAux[index])
                {
                    DamageBase += (buff.DamageBase - dmgAux[index]);
                    dmgAux[index] = buff.DamageBase;
                }
            }
        }

        // Uses the same 0.25 s margin as Clock, so a reapplication gives the full duration again.
        this.timer = this.Duration + Time.time + 0.25f;
        // An incoming instance that was never activated still has the -1 sentinel, so its
        // DamageBase is added to the burst instead.
        if (buff.DamageAccumulated > 0f)
            this.DamageAccumulated += buff.DamageAccumulated;
        else
            this.DamageAccumulated += buff.DamageBase;

        if (!icon)
            return;

        icon.StopBlinking();
        icon.SetCounter(Mathf.FloorToInt(this.DamageAccumulated), true);
    }

    IEnumerator Clock()
    {
        timer = Time.time + Duration + 0.25f;
        // Blinking covers the last fifth of the duration plus one second. With Duration 6,
        // blinking starts once less than 2.2 s remain.
        float blinkStart = (Duration / 5f);

        int tick = 1;

        while (timer > Time.time)
        {
            yield return new WaitForSeconds(1f);

            // Over one cycle of three ticks, tick 1 and tick 2 deal DamageBase and tick 3 deals
            // only the burst.
            if (tick == 3)
            {
                tick = 1;
                health.TakeDamage(new DamagePayload(DamageAccumulated) { OwnerPosition = partyPosition });
            }
            else
            {
                ++tick;
                health.TakeDamage(new DamagePayload(DamageBase));

                // Each owner is credited with its own recorded contribution, not a share of the
                // combined DamageBase.
                for (int x = 0; x < posAux.Count; x++)
                {
                    ProgressManager.Instance.DamageDeltAddValue(posAux[x], dmgAux[x]);
                }
                AchievementManager.Instance?.TriggerDamageDelt((int)DamageBase);
            }

            if (icon && timer < (Time.time + blinkStart + 1f))
                icon.StartBlinking();
        }

        // If the loop ends partway through a cycle, the pending burst is still delivered.
        if (tick > 1)
            health.TakeDamage(new DamagePayload(DamageAccumulated) { OwnerPosition = partyPosition });

        controller.RemoveBuff(Id);
    }
}
