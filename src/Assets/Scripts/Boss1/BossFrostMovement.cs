/*
 * Moves a boss between bonfires. A coroutine waits, then repeatedly flies the boss onto the lit
 * bonfire with a DOTween sequence, leaving an egg summon where it started. On arrival it puts that
 * bonfire out and lights a preselected unlit one after a delay. Retreat stops the loop and any
 * running sequence and flies the boss off screen. GoToCenter drops it back near the origin.
 * hasRetreated blocks any relight still pending when Retreat runs.
 */
using DG.Tweening;
using System.Collections;
using System.Linq;
using UnityEngine;

public class BossFrostMovement : MonoBehaviour
{
    [SerializeField]
    private float changePositionDelay = 10f;

    [SerializeField]
    private float changePositionDelayFirst = 1f;

    [SerializeField]
    private float movementDelay = 1.5f;

    [SerializeField]
    private float stillDelay = 1f;

    [SerializeField]
    private float turnOnNextBonfireDelay = 1f;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private EggController eggSummon;

    [SerializeField]
    [Range(0, 1)]
    private float soundFXVolume = 1f;

    [SerializeField]
    private AudioClip soundFX;

    private readonly string animFlyingBoolName = "IsFlying";
    private GraphicsContainer graphicsContainer;
    private EntityController entityController;
    private MovementController movementController;
    private Coroutine changePositionLoopRef;
    private Sequence changePosSequence;
    private bool hasRetreated;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        movementController = gameObject.GetComponentPlugged<MovementController>();
    }

    private void Start()
    {
        // On difficulty 2, the gap between moves drops by 2.5 seconds, from the default 10 to 7.5.
        if (DifficultyManager.Instance.Difficulty == 2)
        {
            changePositionDelay -= 2.5f;
        }
        changePositionLoopRef = StartCoroutine(ChangePositionLoop());
    }

    private IEnumerator ChangePositionLoop()
    {
        yield return new WaitForSeconds(changePositionDelayFirst);

        // Polling happens after each timed wait, so the real gap between moves is the delay plus
        // any time movement stays blocked.
        while (!movementController.CanMove())
            yield return null;

        ChangePosition();

        while (true)
        {
            yield return new WaitForSeconds(changePositionDelay);

            while (!movementController.CanMove())
                yield return null;

            ChangePosition();
        }
    }

    private void ChangePosition(bool spawnEgg = true)
    {
        var bonfires = BonfireManager.Instance.Bonfires;
        // First throws if no bonfire is lit, so this depends on BonfireManager keeping one lit.
        var litBonfire = bonfires.First(a => a.IsLit);
        // The destination for relighting is fixed now, before the flight, and captured by the
        // callback below.
        var nextBonfire = bonfires.Where(a => !a.IsLit).Random();

        graphicsContainer.LookAt(litBonfire.transform.position, false);
        animator.SetBool(animFlyingBoolName, true);

        changePosSequence = DOTween.Sequence();
        // The sound and egg happen immediately, at the start of this still pause, not after it.
        changePosSequence.AppendInterval(stillDelay);

        if (soundFX)
        {
            Audio.SoundManager.Play(soundFX, soundFXVolume * AudioVolumes.EffectVolume);
        }

        if (spawnEgg)
        {
            Instantiate(
                eggSummon,
                transform.position,
                Quaternion.identity
            ).gameObject.SetActive(true);
        }

        // The flight time shrinks with the speed ratio; at double base speed, 1.5 seconds becomes
        // 0.75.
        float speedModifier = movementController.GetSpeed() / movementController.GetBaseSpeed();

        changePosSequence.Append(
            entityController.transform.DOMove(
                litBonfire.transform.position,
                movementDelay / speedModifier
            )
        );
        changePosSequence.AppendCallback(
            () =>
            {
                litBonfire.TurnOff();
                animator.SetBool(animFlyingBoolName, false);
                // After landing, the graphics face the world origin.
                graphicsContainer.LookAt(Vector3.zero, false);

                // Lighting goes through BonfireLitDelay so a retreat during the wait can cancel
                // it.
                StartCoroutine(BonfireLitDelay(nextBonfire));
            }
        );

        changePosSequence.Play();
    }

    private IEnumerator BonfireLitDelay(BonfireBehaviour nextBonfire)
    {
        yield return new WaitForSeconds(turnOnNextBonfireDelay);

        // A retreat that happens during the wait leaves the next bonfire unlit.
        if (!hasRetreated)
        {
            nextBonfire.TurnOn();
        }
    }

    public void Retreat()
    {
        hasRetreated = true;

        if (changePositionLoopRef != null)
        {
            StopCoroutine(changePositionLoopRef);
        }
        changePosSequence.Kill();
        animator.SetBool(animFlyingBoolName, true);

        if (soundFX)
        {
            Audio.SoundManager.Play(soundFX, soundFXVolume * AudioVolumes.EffectVolume);
        }

        // The boss rises to height 12 above the origin over 1.5 seconds, then is parked at (0, 99)
        // to keep it off screen.
        entityController.transform.DOMove(Vector3.up * 12f, 1.5f).onComplete += () =>
        {
            entityController.transform.position = new Vector3(0f, 99f);
        };
    }

    public void GoToCenter()
    {
        // The boss appears at height 12 and descends to 3, switching off the flying flag on
        // landing; this neither restarts the move loop nor clears hasRetreated.
        entityController.transform.position = new Vector3(0f, 12f);
        entityController.transform.DOMove(Vector3.up * 3f, 1.5f).onComplete += () =>
        {
            animator.SetBool(animFlyingBoolName, false);
        };

        if (soundFX)
        {
            Audio.SoundManager.Play(soundFX, soundFXVolume * AudioVolumes.EffectVolume);
        }
    }
}
