/*
 * Registers its entity with the combat spawner at Start unless the entity's original team is Ally.
 */
using UnityEngine;

public class RegisterNewEnemy : MonoBehaviour
{
	private EntityController entityController;

	private void Awake()
	{
		entityController = gameObject.GetComponentPlugged<EntityController>();
	}

	private void Start()
	{
		if (entityController.OriginalTeam == Team.Ally)
		{
			return;
		}
		CombatSpawner.Instance.AddEnemy(entityController);
	}
}
