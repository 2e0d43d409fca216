/*
 * Gates a follow-up skill behind a cooldown that reacts to attributes as they change. TrySkill
 * succeeds only when the timer is idle and nextSkill accepts. It then restarts the timer and
 * reports the scaled recovery time. When an AttributeController is present, the timer advances
 * each frame by deltaTime times a scale. That scale is recomputed whenever a listed attribute
 * changes, so a running cooldown speeds up or slows down as soon as the change happens. Without a
 * controller, the timer waits a fixed number of seconds from CooldownHelper instead.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base skill with a cooldown inserted.
/// The cooldown accepts a list of attributes, each with its own scale multiplier
/// </summary>
public class CooldownLegoSkill : BaseSkill, ICooldown
{
    [SerializeField]
    private float recovery;

    [SerializeField]
    private float cooldown;

    [SerializeField] private float coolup;
    [SerializeField]
    private List<AttributeScale> scales = new List<AttributeScale>() { new AttributeScale() { Type = "cdr" } };

    [SerializeField]
    private BaseSkill nextSkill;

    protected AttributeController attributeController;
    private EntityController entityController;
    /// <summary>
    /// Weighted sum of the listed attributes, rebuilt by UpdateCooldownModifier; its Flat extends
    /// the timer and its Mult drives cooldownScale.
    /// </summary>
    private AttributeValue cooldownModifier = new AttributeValue();
    private float cooldownScale = 1;
    private bool timerFlag = true;

    private float cdSlowCap = .01f;
    private float cdSlowScale = .75f;
    private Coroutine timerRef;
    /// <summary>
    /// Progress of the running scaled timer, in the same units as the delay plus the modifier Flat.
    /// </summary>
    private float timerScaledAccelerationValue;
    private bool isBoss;

    public System.Action<float> OnCooldownEnter { get; set; }
    public System.Action OnCooldownReset { get; set; }
    public bool OffCooldown => timerFlag;

    protected virtual void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        // Boss status is read once here and decides which slow cap CooldownHelper applies.
        isBoss = entityController && entityController.IsOfTag("boss");
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        if (!attributeController) return;

        // Update modifier on relevant attribute change
        attributeController.OnAttributeChange += (changed) =>
        {
            // Only changes to attributes listed in scales trigger a rebuild, so unrelated
            // attribute updates leave the modifier alone.
            if (scales.Find(x => x.Type == changed) != null)
            {
                UpdateCooldownModifier();
            }
        };
    }

    protected override void Start()
    {
        if(coolup > 0)
        {
            // Coolup is read only here, so OverrideCoolup has an effect only if it is called
            // before Start.
            timerRef = StartCoroutine(Timer(coolup));
        }
        base.Start();
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;
        if (!timerFlag)
        {
            return false;
        }
        // The cooldown starts only after nextSkill accepts, so a refused follow-up leaves this
        // skill ready.
        if (!nextSkill.TrySkill(out float _))
        {
            return false;
        }

        EnterCooldown();
        // The out value is the recovery time scaled the same way as the cooldown, not the cooldown
        // itself.
        cooldown = CooldownHelper.CalculateCooldown(recovery, cooldownModifier, isBoss);
        OnSkillActivated?.Invoke();

        return true;
    }

    public void EnterCooldown()
    {
        EnterCooldown(cooldown);
    }

    public void EnterCooldown(float externalCooldown)
    {
        if (timerRef != null)
        {
            StopCoroutine(timerRef);
        }
        // The modifier is refreshed before every timer so that the delay and the scale match the
        // current attributes.
        UpdateCooldownModifier();
        timerRef = StartCoroutine(Timer(externalCooldown));
    }

    IEnumerator Timer(float delay)
    {
        timerFlag = false;
        OnCooldownEnter?.Invoke(delay);

        // A delay of -1 keeps the skill blocked until ForceResetCooldown or another EnterCooldown
        // call.
        if (delay == -1)
        {
            yield break;
        }

        if (delay > 0)
        {
            if (attributeController)
            {
                yield return TimerScaledAcceleration(delay);
            }
            else
            {
                yield return new WaitForSeconds(CooldownHelper.CalculateCooldown(delay, cooldownModifier, isBoss));
            }
        }

        timerFlag = true;
        OnCooldownReset?.Invoke();
    }

    IEnumerator TimerScaledAcceleration(float delay)
    {
        timerScaledAccelerationValue = 0;
        // The end point grows with Flat and progress is multiplied by the scale. With delay 10,
        // Flat 2 and scale 1.5, the timer takes 12 / 1.5 = 8 seconds. Unlike CalculateCooldown,
        // this path has no 0.01 floor.
        while (timerScaledAccelerationValue < delay + cooldownModifier.Flat)
        {
            yield return null;
            timerScaledAccelerationValue += Time.deltaTime * cooldownScale;
        }
    }

    /// <summary>
    /// This shortens only a scaled timer that is already running; the timer sets the progress back
    /// to 0 when it starts, so earlier calls are lost.
    /// </summary>
    public void AdvanceCooldown(float value)
    {
        timerScaledAccelerationValue += value;
    }

    public void OverrideCoolup(float value)
    {
        coolup = value;
    }

    public float GetCoolup()
    {
        return coolup;
    }

    public void ForceResetCooldown()
    {
        // Stops the timer without waiting, so the skill is ready at once and listeners hear a
        // reset.
        if (timerRef != null)
        {
            StopCoroutine(timerRef);
        }
        timerFlag = true;
        OnCooldownReset?.Invoke();
    }

    private void UpdateCooldownModifier()
    {
        if (!attributeController) return;

        AttributeValue attVal = new AttributeValue();
        foreach (AttributeScale scale in scales)
        {
            // Each attribute is weighted by the Scale entry that SafeIndex picks for the current
            // level, as a percentage. A cdr value of 20 with scale 50 adds 10.
            attVal
                += attributeController.GetAttribute(scale.Type)
                * scale.Scale.SafeIndex(attributeController.GetLevel()) / 100;
        }

        cooldownModifier = attVal;
        cooldownScale = CooldownHelper.CalculateCooldownScale(cooldownModifier.Mult, isBoss);
    }
}
