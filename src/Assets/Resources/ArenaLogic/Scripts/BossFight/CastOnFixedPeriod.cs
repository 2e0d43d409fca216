/*
 * Fires the skill once every ticksToCast physics steps by counting FixedUpdate calls and resetting
 * the count on each cast.
 */
using UnityEngine;

public class CastOnFixedPeriod : MonoBehaviour
{
	[SerializeField]
	private int ticksToCast = 2;

	[SerializeField]
	private BaseSkill nextSkill;

	private int currentTicks;

	private void FixedUpdate()
	{
		currentTicks++;
		if (currentTicks < ticksToCast)
		{
			return;
		}
		currentTicks = 0;
		nextSkill?.TrySkill(out var _);
	}
}
