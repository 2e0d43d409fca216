/*
 * A single instance that scatters hook objects over the play area and respawns them. Start waits
 * initialDelay, reads the spawn bounds from CombatSpawner, then spawns amount hooks 0.1 s apart.
 * Each SpawnHook picks a spot more than minDist away from every entry in positions. The spot is
 * either random within the bounds, or on a random unit found in radius 30 when aimAtTargets is
 * set. TriggerRespawn frees a spot and spawns a replacement after respawnTimer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeepFishing : MonoBehaviour, IInjectorReceiver
{
	public static DeepFishing Instance;
	[SerializeField]
	private float respawnTimer = 10;
	[SerializeField]
	private int amount = 25;
	[SerializeField]
	private float minDist = 1.5f;
	[SerializeField]
	private bool aimAtTargets;
	[SerializeField]
	private bool ignoreBoss;
	[SerializeField]
	private float initialDelay = 2;

	[SerializeField]
	private GameObject hookPrefab;

	private ProjectileMoveInjector Move;
	private ProjectileTargeterInjector Targeter;
	/// <summary>
	/// Occupied spots. The five preset points are never removed by SpawnHook, so hooks keep away
	/// from them, and each spawned hook's spot is appended.
	/// </summary>
	private List<Vector2> positions = new List<Vector2>()
	{
		new Vector2(6.5f,3),
		new Vector2(6.5f,-3),
		new Vector2(-6.5f,3),
		new Vector2(-6.5f,-3),
		new Vector2(0,-3),
	};
	private Vector2 boundsAux;

	private EntityController entity;

	private void Awake()
	{
		// A later copy destroys itself, so Instance stays the first one.
		if (Instance)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;

		entity = gameObject.GetComponentPlugged<EntityController>();
	}

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(initialDelay);
		boundsAux = CombatSpawner.Instance.SpawnOffset;
		for (int i = 0; i < amount; i++)
		{
			SpawnHook();
			yield return new WaitForSeconds(.1f);
		}
	}

	private void SpawnHook()
	{
		List<EntityController> targets = new List<EntityController>();
		if (aimAtTargets)
			TargetSelectionHelper.GetAllUnitsInRadius(transform.position, 30, out targets, entity.Team);

		bool positionFound = false;
		Vector2 position = new Vector2();
		// Up to 50 tries. Each tried unit is removed from targets, so once the units run out the
		// remaining tries use random spots. A skipped boss still uses up a try.
		for (int i = 0; i < 50; i++)
		{
			if (targets.IsEmpty())
			{
				position = new Vector2(Random.Range(-boundsAux.x, boundsAux.x), Random.Range(-boundsAux.y, boundsAux.y));
			}
			else
			{
				var target = targets.Random();
				targets.Remove(target);

				if (ignoreBoss && target.IsOfTag("boss"))
					continue;
				position = target.transform.position;
				position.x = Mathf.Clamp(position.x, -boundsAux.x, boundsAux.x);
				position.y = Mathf.Clamp(position.y, -boundsAux.y, boundsAux.y);
			}

			bool valid = true;
			foreach (var pos in positions)
			{
				// Example with minDist 1.5: candidate (6, 2.5) is about 0.71 from (6.5, 3), so it
				// is rejected and another try is made.
				if (Vector2.Distance(position, pos) <= minDist)
				{
					valid = false;
					break;
				}
			}

			if (valid)
			{
				positionFound = true;
				break;
			}
		}

		// After 50 failed tries the hook goes to the origin, and that spot is still recorded.
		if (!positionFound)
			position = Vector2.zero;

		positions.Add(position);
		Instantiate(hookPrefab, position, Quaternion.identity, transform).SetActive(true);

	}

	public void TriggerRespawn(Vector2 position)
	{
		StartCoroutine(RespawnTimer(position));
	}

	private IEnumerator RespawnTimer(Vector2 position)
	{
		// List.Remove matches by Vector2.Equals, so the position passed in must equal the stored
		// spot exactly to free it.
		positions.Remove(position);
		yield return new WaitForSeconds(respawnTimer);
		SpawnHook();
	}

	public void ChangeMovement(ProjectileMoveInjector projectileMove)
	{
		Move = projectileMove;
	}

	public void ChangeTargeter(ProjectileTargeterInjector projectileTargeter)
	{
		Targeter = projectileTargeter;
	}
}
