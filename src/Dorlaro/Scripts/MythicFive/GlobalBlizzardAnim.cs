/*
 * After a delay, drops a barrage of sprite projectiles onto a diamond-shaped grid of points around
 * this object, leaving out points near the lit bonfire. Start waits for timer and then calls Fire,
 * which builds the candidate offsets and passes them to the SpawnProjectiles coroutine. That
 * coroutine fires clusters at random points, never reusing a point, and tweens each sprite down
 * from spawnOffset above over impactDelay. BreakStuff handles each landing by spawning the rocks
 * effect and destroying the sprite. OnDestroy kills tweens still running on tracked sprites.
 */
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GlobalBlizzardAnim : MonoBehaviour, IDelayedActivation
{

    [SerializeField]
    private float timer;
    [SerializeField]
    private float impactDelay = 0.5f;
    [SerializeField]
    private float totalTime = 1f;

    [SerializeField]
    private float fireDist = 0.5f;
    [SerializeField]
    private float projectileDensity = 1f;

    [SerializeField]
    private SpriteRenderer barragePrefab;
    [SerializeField]
    private Vector2 spawnOffset = new Vector2(0f,8f);

    //Sprites:

    [SerializeField]
    private Sprite[] projectileSprites;


	[SerializeField]
	private GameObject rocksVFX;
	private List<(Sequence, SpriteRenderer)> sequences = new List<(Sequence, SpriteRenderer)>();
    private List<SpriteRenderer> fallingRenderers = new List<SpriteRenderer>();
    private float screenX = 19.5f;
	private float screenY = 10.5f;
	private int barrageClusters = 4;
	private float bonfireRadius = 2f ;
	private IEnumerator Start()
    {
        yield return new WaitForSeconds(timer);
        Fire();
    }

    public void SetTimer(float newDelay)
    {
        // The delay is shortened by impactDelay so the impact, not the launch, lands at newDelay:
        // newDelay 2 and impactDelay 0.5 give Fire at 1.5s and impact at 2s. Start reads timer
        // once when it begins waiting, so this only has an effect if it runs before Start.
        timer = newDelay - impactDelay;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position, new Vector3(screenX,screenY));
        Gizmos.DrawWireSphere(transform.position, bonfireRadius);
    }

	void OnDestroy()
	{
        fallingRenderers.ForEach(x => { if (x) DOTween.Kill(x.transform); });
        sequences.ForEach(x => { if(x.Item2 != null) { x.Item1.Kill(); Destroy(x.Item2.gameObject); } });
	}
	void Fire()
	{
		Vector3 firepos = (BonfireManager.Instance?.GetLitBonfire()).transform.position;
		List<Vector2> list = new List<Vector2>();
		// Each column keeps rows only where |r| <= screenY - |c|, which makes a diamond. At c = 0
		// rows run from -10.5 to 10.5; at c = 10.5 only r = 0 remains; columns past 10.5 add
		// nothing.
		for (float c = -screenX; c <= screenX; c += fireDist)
		{
			for (float r = -screenY + Mathf.Abs(c); r <= screenY - Mathf.Abs(c); r += fireDist)
			{
                if (Vector3.Distance(firepos, new Vector2(c, r)) > bonfireRadius)
                    list.Add(new Vector2(c, r));
			}
		}
        if (list.Count == 0)
            return;
        // At least one projectile is fired whatever the density: 200 points at density 0.5 give
        // 100.
        int spawnAmount = Mathf.Max(1, (int)(list.Count*projectileDensity));
		StartCoroutine(SpawnProjectiles(list, spawnAmount));
	}
    
    //Spawns the fall
    IEnumerator SpawnProjectiles(List<Vector2> spawnPoints, int spawnAmount)
    {
	    // The shots are split across barrageClusters groups: 100 shots give clusters of 25, and
	    // each cluster is followed by a wait of totalTime/25.
	    int clusterSize = spawnAmount / barrageClusters;
	    int totalFiredCount = 0;
	    // The loop stops when the quota is met or the points run out. Each used point is removed,
	    // so no point is hit twice.
	    while (spawnAmount > totalFiredCount && !spawnPoints.IsEmpty())
	    {
		    for (int i = 0; i < clusterSize; i++)
		    {
				if (spawnPoints.Count == 0)
					break;
				int randIndex = UnityEngine.Random.Range(0, spawnPoints.Count);
			    // Grid points are offsets from this object, so the barrage follows wherever it is
			    // placed.
			    Vector2 pos = (spawnPoints[randIndex] + (Vector2)transform.position);
				spawnPoints.RemoveAt(randIndex);
				SpriteRenderer spawned = Instantiate(barragePrefab, pos + spawnOffset, Quaternion.identity);
                fallingRenderers.Add(spawned);
				spawned.gameObject.SetActive(true);
				spawned.sprite = projectileSprites[UnityEngine.Random.Range(0, projectileSprites.Length)];
				Tween barrage = spawned.transform.DOMove(pos, impactDelay).SetEase(Ease.InSine);
				// On landing the sprite is handed to BreakStuff, which destroys it.
				barrage.onComplete += () => BreakStuff(spawned);
				totalFiredCount++;
		    }
		    yield return new WaitForSeconds(totalTime/clusterSize);
	    }
    }

    void BreakStuff(SpriteRenderer instance)
    {
        // Landed sprites leave the list so that OnDestroy does not touch destroyed objects.
        fallingRenderers.Remove(instance);
	    Instantiate(rocksVFX,instance.transform.position, rocksVFX.transform.rotation).SetActive(true);
	    Destroy(instance.gameObject);
    }  
}
