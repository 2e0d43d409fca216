/*
 * Marks a unit as a lover and pairs it with another lover nearby. Activate caches the unit's
 * components and the kiss effect, then starts Countdown. Countdown polls KissCheck every 0.1
 * seconds until timer passes, then removes the buff by Id. KissCheck finds a unit in KissRange
 * with a same-Id buff that is free or already paired with this one. On success it marks itself
 * active, sets the timer to 3 seconds and fires the skill and kiss effect; each side activates
 * itself in its own poll.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class LoverBuff : BuffBase
{
    public BaseSkill ActivationSkill;
    public float Duration;

    public float KissRange = 1.5f;
    public Sprite ReplacementSprite;

    public bool IsActive;
    public EntityController MyEntityController;
    public LoverBuff MyLoverPair;
    private float activeDuration = 3f;
    private Coroutine activeCoroutineRef;
    private BuffIcon icon;
    private BuffController controller;
    private float timer;
    private float blinkTime;
    private EffectBase kissEffect;
    private MovementController movementController;


    public override bool Activate(BuffController buffController, EntityController _owner)
    {
        controller = buffController;
        MyEntityController = buffController.GetComponent<EntityController>();
        movementController = buffController.GetComponent<MovementController>();
        if (CupidUltManager.Instance)
            kissEffect = CupidUltManager.Instance.KissFx;

        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
        }

        // With Duration 0 or less no countdown runs, so the buff neither pairs nor removes itself.
        if (Duration > 0)
            activeCoroutineRef = buffController.StartCoroutine(Countdown());
        return true;
    }

    public override void Stack(BuffBase newInstance)
    {
        // Re-applying extends an unpaired buff to a full Duration; once paired, the 3-second timer
        // stands.
        if (!IsActive) RefreshTimer(Duration);
    }

    public override void Deactivate()
    {
        if (activeCoroutineRef != null)
            controller.StopCoroutine(activeCoroutineRef);
    }

    private void RefreshTimer(float duration)
    {
        // Countdown reads timer on each pass, so moving it here also moves the point where the
        // loop ends and the buff is removed.
        timer = Time.time + duration;
        blinkTime = duration / 4f;
        if (icon)
            icon.StopBlinking();
    }

    private void KissCheck()
    {
        if (IsActive)
            return;

        var loverPair = StandardCheck();
        if (loverPair == null)
            return;

        IsActive = true;
        MyLoverPair = loverPair;
        RefreshTimer(activeDuration);
        if (icon)
            icon.SetUp(ReplacementSprite, true);

        if (ActivationSkill)
            ActivationSkill.TrySkill(out var cooldownTime);

        if (kissEffect)
            kissEffect.Activate(MyEntityController, null);
    }

    private LoverBuff StandardCheck()
    {
        if (!TargetSelectionHelper.GetAllUnitsInRadius(controller.transform.position, KissRange, out var unitsInRadius))
            return null;

        return unitsInRadius
            .Where(x => x != MyEntityController)
            .Select(x => x.GetComponent<BuffController>())
            .Where(x => x != null)
            .Select(x =>
            {
                x.TryGetBuff(Id, out var result);
                return result as LoverBuff;
            })
            .Where(x => x != null && (!x.IsActive || x.MyLoverPair == this))
            .FirstOrDefault();
    }

    private IEnumerator Countdown()
    {
        timer = Time.time + Duration;
        blinkTime = Duration / 4f;
        while (Time.time < timer)
        {
            // With Duration 5, blinking begins once less than 1.25 s remain.
            if (icon && timer < Time.time + blinkTime)
            {
                icon.StartBlinking();
            }

            KissCheck();
            yield return new WaitForSeconds(0.1f);
        }

        controller.RemoveBuff(Id);
    }
}
