/*
 * Drifts the moon around the arena and later switches it into an expanding second phase. Mover
 * waits, then repeatedly picks a random point inside the spawn offset plus a margin, tweens there
 * linearly and polls until the tween completes. SecondPhase stops that loop, kills its tweens,
 * stops the aura and widens its radius. It then moves the moon near the center, scales it, holds,
 * and swells it before restarting the aura.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class WanderingMoonMovement : MonoBehaviour
{
    [SerializeField]
    private GameObject expandAudio;
    public static WanderingMoonMovement Instance;
    private float startDelay = 3f;
    private float movingDelay = 8f;
    private float minDist = 4f;
    private Vector2 bounds;
    private Coroutine moverRef;
    private SpriteRenderer spriteRenderer;
    private AuraEmitter auraEmitter;

    private void Awake()
    {
        Instance = this;
        spriteRenderer = gameObject.GetComponentPlugged<SpriteRenderer>();
        auraEmitter = gameObject.GetComponentPlugged<AuraEmitter>();
    }

    private void Start()
    {
        bounds = CombatSpawner.Instance.SpawnOffset + new Vector2(1f, 0.5f);
        moverRef = StartCoroutine(Mover());
    }

    private IEnumerator Mover()
    {
        yield return new WaitForSeconds(startDelay);
        Vector3 newPosition;
        float newDuration;
        while (true)
        {
            newPosition = Vector3.zero;
            newDuration = movingDelay;
            // Up to five tries look for a point farther than 4 units away; if none is found, the
            // last candidate is used anyway.
            for (int i = 0; i < 5; i++)
            {
                float x = Random.Range(-bounds.x, bounds.x);
                float y = Random.Range(-bounds.y, bounds.y);
                newPosition = new Vector3(x, y);
                float dist = Vector3.Distance(transform.position, newPosition);
                // Duration grows at 2 seconds per unit of distance; for example, 6 units takes 12
                // seconds.
                newDuration = movingDelay * (dist / minDist);
                if (dist > minDist)
                {
                    break;
                }
            }
            bool flagNext = true;
            transform.DOMove(newPosition, newDuration).SetEase(Ease.Linear).OnComplete(delegate
            {
                flagNext = false;
            });
            while (flagNext)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    public void SecondPhase(float duration)
    {
        if (moverRef != null)
        {
            StopCoroutine(moverRef);
        }
        // Kills the drift tween in progress so it cannot compete with the phase tweens.
        transform.DOKill();
        auraEmitter.StopAura();
        auraEmitter.SetRadius(12f);
        expandAudio.SetActive(true);
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOMove(new Vector3(0f, -1f), 2f).SetEase(Ease.Linear));
        sequence.Join(transform.DOScale(Vector3.one, 3f).SetEase(Ease.InOutQuad));
        // The opening takes 3 seconds, so with a duration of 20 the hold lasts 15 seconds and the
        // swell runs from 18 to 19 seconds.
        sequence.AppendInterval(duration - 5f);
        sequence.Append(transform.DOScale(new Vector2(25f, 25f), 1f).SetEase(Ease.InOutQuad));
        sequence.AppendCallback(delegate
        {
            auraEmitter.StartAura();
        });
    }
}
