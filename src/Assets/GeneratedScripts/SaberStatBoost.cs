/*
 * Grants an attribute buff whose size follows how many units the entity's team has. Every enabled
 * instance adds its baseCount to a static total. The first instance to start on a BuffController
 * creates an attribute buff and a counter icon. Every 0.2 s it recounts the team's units other
 * than heroes and saber pets, adds the static total, and sets both buffs to that number.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SaberStatBoost : MonoBehaviour
{
	[SerializeField]
	private string buffId = "saber-ap";

	[SerializeField]
	private string attId = "ap";

	[SerializeField]
	private AttributeValue attValuePerPet = new AttributeValue(1f, 0f);

	[SerializeField]
	private Sprite buffSprite;

	[SerializeField]
	private int baseCount = 3;

	/// <summary>
	/// Shared by all instances: the sum of baseCount over every enabled SaberStatBoost.
	/// </summary>
	private static int sumBases = 0;

	private int lastUpdateCount;

	private EntityController entityController;

	private BuffController buffController;

	private GenericAttributeBuff genericAttributeBuff;

	private GenericCounterBuff genericCounterBuff;

	private void Awake()
	{
		entityController = base.gameObject.GetComponentPlugged<EntityController>();
		buffController = base.gameObject.GetComponentPlugged<BuffController>();
	}

	private void OnEnable()
	{
		sumBases += baseCount;
	}

	private void OnDisable()
	{
		sumBases -= baseCount;
	}

	private void Start()
	{
		// Only the first instance on this BuffController builds the buffs and runs the updater;
		// later ones only add to sumBases.
		if (!buffController.TryGetBuff(buffId, out var _))
		{
			// The starting value is attValuePerPet × sumBases until the first recount.
			genericAttributeBuff = new GenericAttributeBuff
			{
				Id = buffId,
				AttributeKey = attId,
				AttributeValue = attValuePerPet * sumBases,
				Duration = -1f
			};
			genericCounterBuff = new GenericCounterBuff(sumBases, buffId + "Icon", buffSprite)
			{
				RemoveOnZero = false
			};
			buffController.ReceiveBuff(genericAttributeBuff, entityController);
			buffController.ReceiveBuff(genericCounterBuff, entityController);
			StartCoroutine(StatUpdater());
		}
	}

	private IEnumerator StatUpdater()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.2f);
			if (TargetSelectionHelper.GetAllUnitsInRadius(base.transform.position, 30f, out var entityControllerList, entityController.Team, isGlobal: true))
			{
				// Counts team units that carry neither the hero nor the saberpet tag; summing 1
				// per unit gives the count.
				int num = entityControllerList.Where((EntityController x) => !x.IsOfTag("hero") && !x.IsOfTag("saberpet")).Sum((EntityController x) => 1);
				// Example: two enabled instances with baseCount 3 and four counted units give 10,
				// so the buff becomes attValuePerPet × 10.
				num += sumBases;
				genericAttributeBuff.ChangeAttribute(attValuePerPet * num);
				// The second argument is true only when the count differs from the previous
				// update.
				genericCounterBuff.SetValue(num, lastUpdateCount != num);
				lastUpdateCount = num;
			}
		}
	}
}
