/*
 * Spawns four corner entities and one corner visuals object at combat start, each corner linked to
 * the team of this object's entity. A static instance guard keeps only the first manager alive.
 */
using UnityEngine;

public class ChampCornerManager : MonoBehaviour
{
	[SerializeField]
	private EntityController cornerPrefab;

	[SerializeField]
	private GameObject cornerVisuals;

	private static ChampCornerManager Instance;
	private EntityController entity;

	private void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		entity = gameObject.GetComponentPlugged<EntityController>();
	}

	void Start()
	{
		var bounds = CombatSpawner.Instance.ScreenBounds;
		for (var i = 0; i < 4; i++)
		{
			// Mirrors the bounds into each quadrant: bounds (8, 5) gives (8, 5), (-8, 5), (8, -5)
			// and (-8, -5).
			var position = i switch
			{
				0 => bounds,
				1 => bounds * new Vector2(-1, 1),
				2 => bounds * new Vector2(1, -1),
				_ => bounds * new Vector2(-1, -1),
			};

			var corner = Instantiate(cornerPrefab, position, Quaternion.identity);
			corner.LinkTeam(entity);
			corner.gameObject.SetActive(true);
		}

		var corners = Instantiate(cornerVisuals, Vector3.zero, Quaternion.identity);
		corners.gameObject.SetActive(true);
	}
}
