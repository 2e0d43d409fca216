/*
 * Runs the owl's bombing run. On start it moves itself to the world origin and flies a shadow
 * along the entrance path. Something outside this file later runs BombardmentCoroutine, which
 * plays three squads of sweeps with waits between them, relights a bonfire and then spawns a
 * global frost zone. In each sweep FireSquad tweens the shadow along a point pair while
 * CalculateBombardmentPoints drops frost zones along the same line, and both are timed from
 * bombingDelay.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OwlBombardmentController : MonoBehaviour
{
    [SerializeField] private GameObject owlShadow;
    [SerializeField] private GameObject frostZone;
    [SerializeField] private GameObject globalFrostZone;

    [SerializeField] private PointPair entracePoint = new PointPair();
    [SerializeField] private List<PointPair> pointPairs = new List<PointPair>();
    [SerializeField] private List<PointPair> rapidFire1 = new List<PointPair>();
    [SerializeField] private List<PointPair> rapidFire2 = new List<PointPair>();

    [SerializeField] private AudioClip firstEntranceSFX;
    [SerializeField] private AudioClip secondEntranceSFX;
    [SerializeField] private AudioClip swooshSFX;

    /// <summary>
    /// Seconds for the entrance flight, and the total sweep time of one squad, which is split
    /// evenly across its sweeps.
    /// </summary>
    private float bombingDelay = 1f;

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        pointPairs.ForEach(x => DrawTrajectory(x));
        rapidFire1.ForEach(x => DrawTrajectory(x));
        rapidFire2.ForEach(x => DrawTrajectory(x));

        static void DrawTrajectory(PointPair tragectory)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(tragectory.startPoint, 0.25f);
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(tragectory.endPoint, 0.25f);
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(tragectory.startPoint, tragectory.endPoint);
        }
    }

    private IEnumerator Start()
    {
        // Detaching and then zeroing leaves the object at the world origin, whatever spawned it.
        this.transform.SetParent(null);
        this.transform.position = Vector3.zero;
        yield return null;
        Audio.SoundManager.Play(swooshSFX, AudioVolumes.EffectVolume);
        owlShadow.SetActive(true);
        owlShadow.transform.right = entracePoint.endPoint - entracePoint.startPoint;
        owlShadow.transform.DOMove(entracePoint.endPoint, bombingDelay).From(entracePoint.startPoint).OnComplete(() =>
        {
            owlShadow.SetActive(false);
            Audio.SoundManager.Play(firstEntranceSFX, AudioVolumes.EffectVolume);
        });
    }

    /// <summary>
    /// Timing: 2 s, first squad, 2 s, rapidFire1, 2 s, rapidFire2, 1 s, bonfire relight (skipped
    /// when there is no BonfireManager), 2 s, then the global frost zone.
    /// </summary>
    public IEnumerator BombardmentCoroutine()
    {
        Audio.SoundManager.Play(secondEntranceSFX, AudioVolumes.EffectVolume);
        yield return new WaitForSeconds(2f);
        yield return FireSquad(pointPairs);

        yield return new WaitForSeconds(2f);
        yield return FireSquad(rapidFire1);
        yield return new WaitForSeconds(2f);
        yield return FireSquad(rapidFire2);
        yield return new WaitForSeconds(1f);

        BonfireManager.Instance?.TurnAnyOn(); 

        yield return new WaitForSeconds(2f);
        GlobalBlizzard();
    }

    private IEnumerator FireSquad(List<PointPair> fireSequence)
    {
        // With four pairs, each sweep takes 0.25 s and is followed by a further 0.25 s pause.
        float betweenDelay = bombingDelay / fireSequence.Count;
        foreach (PointPair pointPair in fireSequence)
        {
            // The tween's completion callback clears this captured local, and the loop below polls
            // it every frame so the next sweep waits for the shadow to arrive.
            bool flagComplete = true;
            owlShadow.SetActive(true);
            owlShadow.transform.right = pointPair.endPoint - pointPair.startPoint;
            owlShadow.transform.DOMove(pointPair.endPoint, betweenDelay).From(pointPair.startPoint).OnComplete(() =>
            {
                owlShadow.SetActive(false); 
                flagComplete = false;
            });
            Audio.SoundManager.Play(swooshSFX, AudioVolumes.EffectVolume);
            // Runs alongside the tween, so frost zones appear while the shadow crosses the path.
            StartCoroutine(CalculateBombardmentPoints(pointPair, betweenDelay));
            while (flagComplete)
            {
                yield return null;
            }
            yield return new WaitForSeconds(betweenDelay);
        }
    }

    private IEnumerator CalculateBombardmentPoints(PointPair pointPair, float delayBetweenShots)
    {
        // Only the frost zones use the screen-clamped ends; the shadow flies the raw points.
        Vector2 start = CombatSpawner.Instance.ClampToScreen(pointPair.startPoint),
                end = CombatSpawner.Instance.ClampToScreen(pointPair.endPoint);

        float distance = Vector3.Distance(start, end),
              frostRadius = 2f;

        Vector2 direction = (end - start).normalized;

        // Zones are spaced one diameter apart. A clamped length of 10 with radius 2 gives
        // floor(10/4) = 2 zones, 5 apart, placed 2.5 and 7.5 from the start.
        int blizzardCount = Mathf.FloorToInt(distance / (2 * frostRadius));
        float distancePerBlizzard = distance / blizzardCount;

        Vector2 spawnPoint = start + (direction * (distancePerBlizzard / 2f));

        // Dividing the sweep time across the zones makes the last zone appear as the sweep ends.
        // For example, 0.25 s over 2 zones waits 0.125 s before each.
        delayBetweenShots /= blizzardCount;
        for (int i = 0; i < blizzardCount; i++)
        {
            yield return new WaitForSeconds(delayBetweenShots);
            GameObject blizzard = Instantiate(frostZone, spawnPoint, Quaternion.identity);
            blizzard.gameObject.SetActive(true);
            spawnPoint += (direction * distancePerBlizzard);
        }
    }

    public void GlobalBlizzard()
    {
        GameObject blizzard = Instantiate(globalFrostZone, Vector3.zero, Quaternion.identity);
        blizzard.gameObject.SetActive(true);
    }
}
