/*
 * Moves a frost chick in short hops around the king. A loop waits a short first delay and then a
 * longer delay between hops, each time also waiting until the movement controller allows moving.
 * Each hop faces the king and sets the flying state for half a second. It then tweens to a random
 * point within 2 units of the king, clamped to the screen, and plays an optional sound. On landing
 * the chick faces the king again.
 */
using System.Collections;
using Audio;
using DG.Tweening;
using UnityEngine;

public class FrostChickMovement : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private float changePositionDelay = 5f;
    [SerializeField]
    private float changePositionDelayFirst = 0.5f;
    [SerializeField]
    private float movementDelay = 2f;
    [SerializeField]
    private AudioClip soundFX; 
    [Range(0f, 1f)]
    [SerializeField]
    private float soundFXVolume = 1.0f;
    private GraphicsContainer graphicsContainer;
    private EntityController entityController;
    private MovementController movementController;
    private readonly string animFlyingBoolName = "IsFlying";

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        movementController = gameObject.GetComponentPlugged<MovementController>();
    }

    private void Start()
    {
        StartCoroutine(ChangePositionLoop());
    }

    private IEnumerator ChangePositionLoop()
    {
        bool first = true;
        while (true)
        {
            yield return new WaitForSeconds(first ? changePositionDelayFirst : changePositionDelay);
            while (!movementController.CanMove())
            {
                yield return null;
            }
            // Hops run as separate coroutines, so the loop's timer keeps running during a flight;
            // with the defaults a new hop starts every 5 seconds against a 2-second tween.
            StartCoroutine(ChangePosition());
            first = false;
        }
    }

    private IEnumerator ChangePosition()
    {
        KingController king = KingController.Instance;
        if (!king)
        {
            yield break;
        }
        graphicsContainer.LookAt(king.transform, 2f);
        animator.SetBool(animFlyingBoolName, true);
        yield return new WaitForSeconds(0.5f);
        // Unity's overloaded check catches a king destroyed during the half-second wait.
        if (!king)
        {
            animator.SetBool(animFlyingBoolName, false);
            yield break;
        }
        Vector2 position = king.transform.position;
        Vector2 chickPosition = 2f * Random.insideUnitCircle;
        chickPosition += position;
        chickPosition = CombatSpawner.Instance.ClampToScreen(chickPosition);
        graphicsContainer.LookAt(king.transform, 2f);
        animator.SetBool(animFlyingBoolName, true);
        if (soundFX)
        {
            SoundManager.Play(soundFX, soundFXVolume * AudioVolumes.EffectVolume);
        }
        // Scales the tween time by current speed over base speed; at half speed the default
        // 2-second move takes 4 seconds.
        float speedFixer = movementController.GetSpeed() / movementController.GetBaseSpeed();
        entityController.transform.DOMove(chickPosition, movementDelay / speedFixer).onComplete += delegate
        {
            animator.SetBool(animFlyingBoolName, false);
            if (king)
            {
                graphicsContainer.LookAt(king.transform, 2f);
            }
        };
    }
}
