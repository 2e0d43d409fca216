/*
 * Runs the owl boss fight as chained coroutines. The owl dives from offscreen onto the lit
 * bonfire, douses it and schedules the next one to light. It then fights, casts its frost cocoon
 * and flies back up, dropping an egg. It stays aloft until a delay ends or the counted chicks are
 * gone. Health callbacks set a special fly-up flag at 75% and 25%, which FlyUp reads. At 50% they
 * start a one-time second-phase transformation. flyingFlag, the skill lock and the stored
 * coroutine handles are the state these routines share.
 */
using DG.Tweening;
using BRAVETOR.Tweens;
using System;
using System.Collections;
using UnityEngine;

public class OwlMovement : MonoBehaviour
{
    private float turnOnNextBonfireDelay = 1f;
    private float soundFXVolume = 1;

    [SerializeField] private Animator animator;

    [SerializeField] private OwlFrostShieldSkill frostCocoonSkill;
    [SerializeField] private OwlBombardmentController bombardmentController;
    [SerializeField] private OwlKidnapHero owlKidnapHero;
    [SerializeField] private TweenFloaty headTween;

    [SerializeField] private EggController eggSummon;
    [SerializeField] private RepeaterSkill iceVolley;

    [SerializeField] private AudioClip soundFX;
    [SerializeField] private AudioClip flyUpSFX;
    [SerializeField] private AudioClip kidnapSFX;

    /// <summary>
    /// This is the offscreen point the owl hides at and dives from. positionDive's x is mirrored at
    /// random for kidnap dives.
    /// </summary>
    private Vector2 positionOut = new Vector2(0f, 12);
    private Vector2 positionDive = new Vector2(14f, 12);

    /// <summary>
    /// Health fraction at which SpecialFlyUpFlag is set; after the first crossing it drops from
    /// 0.75 to 0.25.
    /// </summary>
    private float specialFlyUpThreshold = 0.75f;

    [SerializeField] private EffectBase summonChicksBeforeFirstKidnap;

    private Coroutine bonfireLightRoutine;

    private EntityController entityController;
    private Transform bossTransform;

    private GraphicsContainer graphicsContainer;
    private MovementController movementController;
    private Health bossHealth;
    private SkillController skillController;
    private HealthBarBoss healthBarBoss;
    private BuffController buffController;

    /// <summary>
    /// True from the start of FlyUp until FlyDown lands. It gates the auto fly-up, chick-triggered
    /// descents, the second-phase start and non-lethal hits.
    /// </summary>
    private bool flyingFlag = false;
    private Coroutine flyUpRoutine;
    private Coroutine flyDownRoutine;
    private Coroutine flyAutoCooldown;
    private Coroutine flyLandCoroutine;

    private int originalLayer;

    /// <summary>
    /// RemoveChick uses this count to end the airborne wait early.
    /// </summary>
    private int chickCounter = 0;
    public Action OnDisjointChicks;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        bossTransform = entityController.transform;

        originalLayer = entityController.gameObject.layer;

        bossHealth = gameObject.GetComponentPlugged<Health>();

        healthBarBoss = gameObject.GetComponentPlugged<HealthBarBoss>();
        healthBarBoss.enabled = false;

        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        movementController = gameObject.GetComponentPlugged<MovementController>();
        skillController = gameObject.GetComponentPlugged<SkillController>();

        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    private float difficultyScaledDelay;

    private IEnumerator Start()
    {
        // Seconds to pause after a bombardment or blizzard: 7, 5 or 4 for difficulties 0, 1 and 2,
        // and 7 for any other value.
        difficultyScaledDelay = DifficultyManager.Instance.Difficulty switch
        {
            0 => 7f,
            1 => 5f,
            2 => 4f,
            _ => 7f,
        };

        entityController.Type = EntityType.HiddenUnit;
        bossTransform.position = positionOut;

        bossHealth.OnChangedEvent += SecondPhaseChecker;
        bossHealth.OnChangedEvent += SpecialFlyUpChecker;

        entityController.gameObject.layer = 13;//bosshide

        yield return null;

        StartCoroutine(FlyDown(2));
    }

    #region FlyUp

    /// <summary>
    /// Stops and locks skills, cancels a pending auto fly-up and waits until movement is free
    /// before rising. With secondPhaseStart it ends right after the rise begins. Otherwise it drops
    /// an egg, runs any special or second-phase attack and schedules FlyDown.
    /// </summary>
    IEnumerator FlyUp(float flyUpDelay = 1f, bool secondPhaseStart = false)
    {
        if (secondPhaseStart) { Audio.SoundManager.Play(soundFX, soundFXVolume * AudioVolumes.EffectVolume); }
        else { Audio.SoundManager.Play(flyUpSFX, soundFXVolume * AudioVolumes.EffectVolume); }

        flyingFlag = true;


        if (secondPhaseStart) { animator.SetTrigger("WingsDown"); }
        else { animator.SetTrigger("RiseFromBonfire"); }

        skillController.Stop();
        skillController.Locked = true;
        StopRoutine(flyAutoCooldown);

        while (!movementController.CanMove())//wait until skill is finished
        {
            yield return null;
        }

        yield return new WaitForSeconds(flyUpDelay);

        entityController.gameObject.layer = 13;//bosshide
        entityController.Type = EntityType.HiddenUnit;

        var moveUpTween = bossTransform.DOMove(positionOut, .35f);

        // The second-phase rise spawns no egg and leaves the descent to StartSecondPhase.
        if (secondPhaseStart) yield break;

        var newEgg = Instantiate(eggSummon, bossTransform.position, Quaternion.identity);
        newEgg.gameObject.SetActive(true);

        yield return moveUpTween.WaitForCompletion();

        // The owl stays up 13 seconds by default and only 2 after a special attack. RemoveChick
        // can cut this wait short.
        var flyDownDelay = 13f;

        // A special fly-up casts the blizzard in the second phase and a kidnap dive before it. In
        // the second phase, ordinary fly-ups also kidnap.
        if (SpecialFlyUpFlag)
        {
            yield return SecondPhaseFlag ? GlobalBlizzardCast() : KidnapDive();
            SpecialFlyUpFlag = false;
            flyDownDelay = 2;
        }
        else if (SecondPhaseFlag)
        {
            yield return KidnapDive();
        }

        /* regular, last hit*/ flyDownRoutine = StartCoroutine(FlyDown(flyDownDelay));
    }

    #endregion

    #region FlyDown

    /// <summary>
    /// Lands on the lit bonfire and douses it, then lights the next one after
    /// turnOnNextBonfireDelay. It restores the owl as a targetable unit, clears flyingFlag, unlocks
    /// skills and starts the landing sequence.
    /// </summary>
    IEnumerator FlyDown(float flyDownDelay = 5f)
    {
        yield return new WaitForSeconds(flyDownDelay);

        BonfireBehaviour litBonfire = null;
        BonfireBehaviour nextBonfire = null;

        // Polls once per frame, so the descent waits for as long as no bonfire is lit.
        while (litBonfire == null)
        {
            var bonfires = BonfireManager.Instance.GetBonfires();
            litBonfire = bonfires.Item1;
            nextBonfire = bonfires.Item2;

            yield return null;
        }

        graphicsContainer.LookAt(litBonfire.transform.position, false);

        animator.SetTrigger("WingFlop");

        Audio.SoundManager.Play(soundFX, soundFXVolume * AudioVolumes.EffectVolume);

        // The dive always starts from positionOut and takes 2 seconds.
        yield return bossTransform.DOMove(litBonfire.transform.position, 2).From(positionOut, true).WaitForCompletion();

        litBonfire.TurnOff();

        animator.SetTrigger("Idle");
        graphicsContainer.LookAt(Vector3.zero, false);

        bonfireLightRoutine = StartCoroutine(BonfireLitDelay(nextBonfire));

        entityController.gameObject.layer = originalLayer;
        entityController.Type = EntityType.Unit;

        healthBarBoss.enabled = true;

        flyingFlag = false;

        skillController.Locked = false;
        skillController.Refresh();

        flyLandCoroutine = StartCoroutine(LandCoroutine());
    }
    /// <summary>
    /// Two seconds after landing, locks skills and casts the frost cocoon, then waits until it is
    /// no longer active. One second later it unlocks skills and arms the automatic fly-up for 2
    /// seconds after that.
    /// </summary>
    IEnumerator LandCoroutine()
    {
        yield return new WaitForSeconds(2);

        skillController.Stop();
        skillController.Locked = true;
        headTween.Stop();

        frostCocoonSkill.TrySkill(out var result);

        yield return BoolWaiter(() => { return frostCocoonSkill.ActiveFlag; });

        //on SkillComplete
        headTween.Activate();

        yield return new WaitForSeconds(1f);

        skillController.Locked = false;
        skillController.Refresh();

        flyAutoCooldown = StartCoroutine(AutoFlyUpCooldown(2));
    }
    /// <summary>
    /// Yields each frame while the predicate is true, so callers pass the condition to wait out.
    /// </summary>
    private IEnumerator BoolWaiter(Func<bool> WaitingBoolFunc)
    {
        while (WaitingBoolFunc.Invoke())
        {
            yield return null;
        }
    }
    #endregion

    IEnumerator BonfireLitDelay(BonfireBehaviour nextBonfire)
    {
        yield return new WaitForSeconds(turnOnNextBonfireDelay);
        nextBonfire.TurnOn();
    }


    /// <summary>
    /// Checks flyingFlag both before and after the wait, so no fly-up starts while one begun
    /// elsewhere is under way.
    /// </summary>
    IEnumerator AutoFlyUpCooldown(float duration)
    {
        if (flyingFlag) yield break;

        yield return new WaitForSeconds(duration);

        if (flyingFlag) yield break;

        /* regular, hit or skill activation*/ flyUpRoutine = StartCoroutine(FlyUp());
    }

    public bool SpecialFlyUpFlag = false;


    /// <summary>
    /// Runs on every health change. At or below the threshold it flags the next fly-up as special,
    /// raises OnDisjointChicks and zeroes the chick count. The first crossing lowers the threshold
    /// to 0.25 and the second unsubscribes. A hit from 80% to 20% therefore counts once, and the
    /// next health change counts again.
    /// </summary>
    private void SpecialFlyUpChecker(float value)
    {
        if (bossHealth.GetPercentage() > specialFlyUpThreshold) return;

        SpecialFlyUpFlag = true;
        DisjointAllChicks();

        if (specialFlyUpThreshold == 0.75f)
        {
            specialFlyUpThreshold = 0.25f;
            return;
        }

        bossHealth.OnChangedEvent -= SpecialFlyUpChecker;
    }

    public bool SecondPhaseFlag = false;
    public Action OnSecondPhaseEnter;
    public Action OnSecondPhasePreEnter;

    /// <summary>
    /// Runs once, at or below half health. It unsubscribes itself, calls SetCurrent(0.5f), empties
    /// the boss bar, adds two damage filters and starts the transformation.
    /// </summary>
    private void SecondPhaseChecker(float value)
    {
        if (bossHealth.GetPercentage() > .5f) return;

        bossHealth.SetCurrent(0.5f);
        healthBarBoss.UpdateHpBar(0);
        bossHealth.OnChangedEvent -= SecondPhaseChecker;

        // ImmortalWhileFlying stays for the rest of the fight and makes hits non-lethal while the
        // owl is airborne. Immortality zeroes all damage until StartSecondPhase ends.
        bossHealth.OnBeforeDamageDealt += (0, ImmortalWhileFlying);
        bossHealth.OnBeforeDamageDealt += (-100, Immortality);//While the stuff happens, set health to 0 after clear

        StartCoroutine(StartSecondPhase());
    }
    private DamagePayload Immortality(DamagePayload payload)
    {
        payload.Value = 0;
        return payload;
    }
    private DamagePayload ImmortalWhileFlying(DamagePayload payload)
    {
        if (!flyingFlag) return payload;

        payload.IsLethal = false;
        return payload;
    }
    private bool midTransformationFlag = false;
    /// <summary>
    /// Aborts and waits out the frost cocoon, then waits for any flight to land. It cancels the
    /// pending bonfire, fly-up and landing routines, hides and lifts the owl, and douses all
    /// bonfires. It then runs a scripted sequence: bombardment, chick summon, kidnap dive, stronger
    /// ice volley and a descent.
    /// </summary>
    private IEnumerator StartSecondPhase()
    {
        SpecialFlyUpFlag = false;

        if (frostCocoonSkill.ActiveFlag)
        {
            frostCocoonSkill.AbortFlag = true;
            yield return BoolWaiter(() => { return frostCocoonSkill.ActiveFlag; });
        }

        if (flyingFlag) yield return BoolWaiter(() => { return flyingFlag; });

        // While this is set, RemoveChick cannot start a competing descent.
        midTransformationFlag = true;

        headTween.Stop();

        StopRoutine(bonfireLightRoutine);
        StopRoutine(flyUpRoutine);
        StopCoroutine(flyLandCoroutine);

        skillController.Stop();
        skillController.Locked = true;

        entityController.Type = EntityType.HiddenUnit;

        buffController.ClearDebuffs(false);

        // Not awaited: the rise runs alongside the lines below, and flyingFlag stays true until
        // the closing FlyDown.
        StartCoroutine(FlyUp(0, true));

        BonfireManager.Instance?.TurnAllOff();
        BitterColdManager.Instance?.EternalEntropy();

        OnSecondPhasePreEnter?.Invoke();

        BossTrackController.Instance.PlayMoment();

        yield return new WaitForSeconds(1f);
        headTween.Activate();
        SecondPhaseFlag = true;

        OnSecondPhaseEnter?.Invoke();

        yield return bombardmentController.BombardmentCoroutine();
        yield return new WaitForSeconds(difficultyScaledDelay);

        yield return new WaitForSeconds(0.5f);

        summonChicksBeforeFirstKidnap.Activate(entityController, entityController);

        yield return KidnapDive();

        yield return new WaitForSeconds(1.5f);
        TurnOnSecondPhaseSkills();
        // Runs inline, so the chicks are dropped and the Immortality filter is removed only after
        // landing.
        yield return FlyDown(0f);


        DisjointAllChicks();

        bossHealth.OnBeforeDamageDealt -= (-100, Immortality);
        midTransformationFlag = false;
    }
    public void AddChick() { chickCounter++;}
    /// <summary>
    /// When the last counted chick is removed during an ordinary flight, the scheduled descent is
    /// cancelled and the owl lands at once.
    /// </summary>
    public void RemoveChick()
    {
        chickCounter--;
        if (chickCounter > 0 || SpecialFlyUpFlag || !flyingFlag || midTransformationFlag) return;
        StopRoutine(flyDownRoutine);
        StartCoroutine(FlyDown(0));
    }
    private void DisjointAllChicks()
    {
        OnDisjointChicks?.Invoke();
        chickCounter = 0;
    }
    /// <summary>
    /// Null check, since the stored handles stay unset until their routine first starts.
    /// </summary>
    void StopRoutine(Coroutine routine)
    {
        if (routine == null) return;
        StopCoroutine(routine);
    }
    #region Transformations

    private void TurnOnSecondPhaseSkills()
    {
        iceVolley.SetRepeater(3);
    }
    #endregion

    /// <summary>
    /// Skipped if there is no king. After 1.5 seconds the owl turns to the king and dives from a
    /// random side in 0.2 seconds. It then triggers the kidnap and exits to the mirrored side in
    /// 0.6 seconds.
    /// </summary>
    private IEnumerator KidnapDive()
    {
        if (!KingController.Instance) yield break;

        yield return new WaitForSeconds(1.5f);
        var kingTransform = KingController.Instance.transform;

        graphicsContainer.LookAt(kingTransform, 2f);

        animator.SetTrigger("WingsOpen");

        Audio.SoundManager.Play(kidnapSFX, soundFXVolume * AudioVolumes.EffectVolume);

        // For example, a random value above 0.5 starts the dive at (14, 12), and the exit is (-14,
        // 12).
        Vector2 positionDiveAux = new Vector2(positionDive.x * (UnityEngine.Random.value > 0.5f ? 1 : -1), positionDive.y);

        yield return bossTransform.DOMove(kingTransform.position, .2f).From(positionDiveAux, true).WaitForCompletion();

        owlKidnapHero.Activate();

        animator.SetTrigger("FlyUp");
        yield return new WaitForSeconds(.2f);

        positionDiveAux.x *= -1;
        yield return bossTransform.DOMove(positionDiveAux, .6f).SetEase(Ease.InOutSine).WaitForCompletion();
    }

    /// <summary>
    /// Waits 1.5 seconds, then until a bonfire is lit, before the blizzard and the
    /// difficulty-scaled pause.
    /// </summary>
    private IEnumerator GlobalBlizzardCast()
    {
        yield return new WaitForSeconds(1.5f);

        BonfireBehaviour litBonfire;
        do
        {
            litBonfire = BonfireManager.Instance.GetLitBonfire();
            yield return null;
        } while (litBonfire == null);

        bombardmentController.GlobalBlizzard();
        yield return new WaitForSeconds(difficultyScaledDelay);
    }
}
