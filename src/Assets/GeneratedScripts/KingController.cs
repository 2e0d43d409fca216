/*
 * Exposes the king through a static Instance; when its Health reports death, Instance is cleared
 * and EndGameDisplay, if present, ends the game.
 */
using Newtonsoft.Json;
using UnityEngine;

public class KingController : MonoBehaviour
{
	public static KingController Instance;

	private Health health;

	private void Awake()
	{
		Instance = this;
		health = GetComponent<Health>();
	}

	private void OnEnable()
	{
		health.OnDiedEvent += KingDeath;
	}

	private void OnDisable()
	{
		health.OnDiedEvent -= KingDeath;
	}

	private void KingDeath(Health a)
	{
		Instance = null;
		EndGameDisplay.Instance?.EndGame();
	}
}
