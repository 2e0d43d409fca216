/*
 * Visual-only barrage: on Start it lays out a diamond-shaped grid of points around this object. It
 * then drops projectile sprites from spawnOffset above onto random points, and each becomes a
 * rocks effect on landing. Projectiles are unparented, so OnDestroy kills their tweens and
 * destroys any that still exist.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class BarrageAnimScript : MonoBehaviour
{
    [SerializeField]
    private float fireDist = .5f;

    [SerializeField]
    private float projectileDensity = 1f;

    [SerializeField]
    private float radius = 1f;

    [SerializeField]
    private Vector2 spawnOffset = new Vector2(0, 5);

    [SerializeField]
    private float totalFireTime = .5f;

    [SerializeField]
    private SpriteRenderer barragePrefab;

    [SerializeField]
    private Sprite[] projectileSprites;

    [SerializeField]
    private GameObject rocksVFX;

    private List<(Sequence, SpriteRenderer)> sequences = new List<(Sequence, SpriteRenderer)>();

    private void Start()
    {
        Fire();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    private void OnDestroy()
    {
        sequences.ForEach(x =>
        {
            // Unity's null check skips projectiles already destroyed on landing; Kill(false) stops
            // the sequence without completing it, so BreakStuff does not run.
            if (x.Item2 != null)
            {
                x.Item1.Kill(false);
                Destroy(x.Item2.gameObject);
            }
        });
    }

    private void Fire()
    {
        var spawnPoints = new List<Vector2>();

        // Points satisfy |i| + |j| ≤ radius: radius 1 with fireDist 0.5 gives 1, 3, 5, 3 and 1
        // points per column, 13 in total.
        for (float i = -radius; i <= radius; i += fireDist)
        {
            var limit = radius - Mathf.Abs(i);

            for (float j = -limit; j <= limit; j += fireDist)
            {
                spawnPoints.Add(new Vector2(i, j));
            }
        }

        if (spawnPoints.Count == 0) return;

        // Density scales the count, rounded down but never below 1: 13 points at density 0.5 give
        // 6 projectiles.
        var spawnAmount = Mathf.Max(1, (int)(spawnPoints.Count * projectileDensity));

        StartCoroutine(SpawnProjectiles(spawnPoints, spawnAmount));
    }

    IEnumerator SpawnProjectiles(List<Vector2> spawnPoints, int spawnAmount)
    {
        var pointsCopy = new List<Vector2>(spawnPoints);
        // dropSpeed is each projectile's fall time, and spawnRate spreads all spawns across that
        // time: 0.5 s total gives 0.2 s falls, with 13 spawns about 0.015 s apart.
        var dropSpeed = totalFireTime / 2.5f;
        var spawnRate = dropSpeed / spawnAmount;
        for (var i = 0; i < spawnAmount; i++)
        {
            // Points are drawn without repeats until all are used, then the pool refills, so a
            // density above 1 revisits points.
            if (pointsCopy.Count == 0) pointsCopy = new List<Vector2>(spawnPoints);
            var index = UnityEngine.Random.Range(0, pointsCopy.Count);
            var targetPosition = pointsCopy[index] + (Vector2)transform.position;
            pointsCopy.RemoveAt(index);
            var instance = Instantiate(barragePrefab, targetPosition + spawnOffset, Quaternion.identity, null);
            instance.gameObject.SetActive(true);
            instance.sprite = projectileSprites[UnityEngine.Random.Range(0, projectileSprites.Length)];
            var tempX = instance;
            var sequence = DOTween.Sequence();
            sequence.Append(instance.transform.DOMove(targetPosition, dropSpeed));
            sequence.SetEase(Ease.Linear);
            // Each callback gets its own projectile reference.
            sequence.AppendCallback(() => BreakStuff(tempX));
            sequences.Add((sequence, instance));
            yield return new WaitForSeconds(spawnRate);
        }
    }

    private void BreakStuff(SpriteRenderer instance)
    {
        Instantiate(rocksVFX, instance.transform.position, rocksVFX.transform.rotation, null).SetActive(true);
        Destroy(instance.gameObject);
    }
}
