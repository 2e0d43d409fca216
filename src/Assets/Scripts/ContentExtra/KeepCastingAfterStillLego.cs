using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KeepCastingAfterStillLego : MonoBehaviour
{
	[SerializeField] private BaseSkill castingSkill;
	[SerializeField] private float stillDelay = 3f;
	[SerializeField] private FXEffect onStartEffect;

	// references
	private EntityController entityController;
	private MovementController movementController;
	private BuffController buffController;
	private Coroutine castingRoutineRef;
	private GenericAttributeBuff slowRef;

	private float showDelayPct = 0.2f;

	private void Awake()
	{
		// controllers
		entityController = gameObject.GetComponentPlugged<EntityController>();
		movementController = gameObject.GetComponentPlugged<MovementController>();
		buffController = gameObject.GetComponentPlugged<BuffController>();

	}

	private void OnEnable()
	{
		// subscribe to being still
		if (entityController.Team == 1)
		{
			// player input 
			PlayerInputMovement.OnPlayerMoveInput += ResetCasting;
			// movement from other sources (stuns/dashes)
			movementController.OnMove += ResetCasting;
		}
	}

	private void OnDisable()
	{
		// unsubscribe from control events
		if (entityController.Team == 1)
		{
			// unsubscribe from being still
			PlayerInputMovement.OnPlayerMoveInput -= ResetCasting;
			movementController.OnMove -= ResetCasting;
		}
	}

	private IEnumerator Start()
	{
		// wait a frame to set up
		yield return null;

		ResetCasting();
	}

	private void ResetCasting()
	{
		// reset
		if (castingRoutineRef != null) StopCoroutine(castingRoutineRef);

		// Clears the slow and any running skill loop before the still timer restarts.
		RemoveSlow();

		// start delay routine
		castingRoutineRef = StartCoroutine(CastingRoutine());
	}

	private IEnumerator CastingRoutine()
	{
		// start delay timer
		float timer = stillDelay;
		while (timer > 0)
		{
			yield return null;

			// count down
			timer -= Time.deltaTime;
			// Elapsed fraction. With 3 s the slow starts after about 0.6 s of standing still.
			float value = -1 * ((timer - stillDelay) / (stillDelay));

			// only show after show threshold
			if (value > showDelayPct)
			{
				// add slow
				AddSlow();
			}
		}

		// start on effect
		onStartEffect?.Activate(null, null);

		// skill loop
		while (true)
		{
			// try skill
			castingSkill.TrySkill(out float cooldown);

			// A zero cooldown still yields, so the skill is retried about once per frame.
			yield return new WaitForSeconds(cooldown);
		}
	}

	private void AddSlow()
	{
		if (slowRef != null) return;

		slowRef = new GenericAttributeBuff
		{
			Id = "CastOnStillSlow",
			AttributeKey = "mSlow",
			AttributeValue = new AttributeValue(0, 10),
			Duration = -1,
		};
		buffController.ReceiveBuff(slowRef, entityController);
	}

	private void RemoveSlow()
	{
		if (slowRef == null) return;

		// The Id must match the one used in AddSlow.
		buffController.RemoveBuff("CastOnStillSlow");
		slowRef = null;
	}
}
