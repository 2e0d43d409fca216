/*
 * Moves a pet toward the closest unit the target helper finds, or around the king when none is
 * found, and makes it flee briefly after taking damage. Update retargets every 0.2 seconds and
 * steers through MoveCaller, while damage starts a flight coroutine plus a five-second timer.
 * runningAway hands movement to the coroutine; stillRunningAway keeps Update from stopping the pet
 * during a flight the timer has already released.
 */
using System.Collections;
using UnityEngine;
using Utility;

public class PetKitingMovement : MovementOperator
{
	private EntityController entity;
	private Health health;
	private GraphicsContainer graphicsContainer;
	private Transform myTransform;

	[SerializeField]
	private float searchRadius = 30;
	[SerializeField]
	private float stopRadius = 1;
	private float dangerRadius = 3;

	private float refreshTimer;

	private EntityController target;
	private Coroutine maxTimerRef;
	private Coroutine runawayRef;
	private float runawayCooldownTimer;
	private bool runningAway;
	private bool stillRunningAway;

	private float refreshTimerAlly;
	private float realStopRadius;
	private Vector3 offset;

	protected override void Awake()
	{
		base.Awake();
		entity = gameObject.GetComponentPlugged<EntityController>();
		health = gameObject.GetComponentPlugged<Health>();
		graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
		myTransform = entity.transform;
	}

	private void OnEnable()
	{
		health.OnChangedEvent += OnDamageTaken;
	}

	private void OnDisable()
	{
		health.OnChangedEvent -= OnDamageTaken;
	}

	private void Update()
	{
		if(runningAway)
		{
			return;
		}
		if(refreshTimer < Time.time)
		{
			refreshTimer = Time.time + 0.2f;
			FindTarget();
		}
		if(target)
		{
			MoveCaller(target.transform.position + offset);
			return;
		}

		if(!stillRunningAway)
		{
			movementController.Move(Vector2.zero);
		}
	}

	private bool MoveCaller(Vector3 targetPosition)
	{
		movementController.Rotate(myTransform.position.DirectionTo(targetPosition));
		var distance = Vector2.Distance(targetPosition, myTransform.position);
		if (target)
		{
			graphicsContainer?.LookAt(target.transform, 0.2f);
		}
		else
		{
			graphicsContainer?.LookAt(targetPosition);
		}

		// Arrival is judged against realStopRadius, which is stopRadius for found units and 1 for
		// the king or a flight point; true tells RunRoutine to finish.
		if (distance < realStopRadius)
		{
			movementController.Move(Vector2.zero);
			return true;
		}
		movementController.Move(myTransform.right);

		return false;
	}

	private void FindTarget()
	{
		if (!TargetSelectionHelper.GetClosestUnitInRadius(myTransform.position, searchRadius, out var nextTarget, entity.Team, false))
		{
			FindAlly();
			return;
		}
		target = nextTarget;
		stillRunningAway = false;
		realStopRadius = stopRadius;
		offset = Vector3.zero;

		if(runawayRef != null)
		{
			StopCoroutine(runawayRef);
		}
	}

	private void FindAlly()
	{
		// The king target and its random offset are refreshed at most every 2 seconds; between
		// refreshes the previous target stays.
		if(refreshTimerAlly > Time.time)
		{
			return;
		}

		if(!KingController.Instance)
		{
			return;
		}
		target = KingController.Instance.GetComponent<EntityController>();
		stillRunningAway = false;
		realStopRadius = 1f;

		refreshTimerAlly = Time.time + 2;

		// The offset lies within 2.5 units of the king, spreading pets around it.
		offset = Random.insideUnitCircle * 2.5f;
	}

	private void OnDamageTaken(float damage)
	{
		// Only positive damage counts, and a new flight waits for the 3-second cooldown set by the
		// previous one.
		if (damage <= 0)
		{
			return;
		}

		if(runawayCooldownTimer > Time.time)
		{
			return;
		}

		Runaway();
	}

	private void Runaway()
	{
		if(!TargetSelectionHelper.GetClosestUnitInRadius(myTransform.position, dangerRadius, out var enemy, entity.Team, false))
		{
			return;
		}

		if (runawayRef != null)
		{
			StopCoroutine(runawayRef);
		}
		if (maxTimerRef != null)
		{
			StopCoroutine(maxTimerRef);
		}

		var point = Vector2.zero;
		var rotation = Quaternion.AngleAxis(Random.value > 0.5f ? 45f : -45f, Vector3.forward);
		var direction = (transform.position - enemy.transform.position).normalized;
		// Tries up to four points 2.25 units away, turning 45 degrees the same way each time; if
		// none is on screen, the last point tried, 135 degrees off the away direction, is used.
		for(var i = 0; i < 4; i++)
		{
			point = new Ray2D(transform.position, direction).GetPoint(dangerRadius * 0.75f);
			if(CombatSpawner.Instance.IsOnScreen(point))
			{
				break;
			}
			direction = rotation * direction;
		}

		target = null;
		runningAway = true;
		stillRunningAway = true;
		runawayCooldownTimer = Time.time + 3;
		realStopRadius = 1f;

		runawayRef = StartCoroutine(RunRoutine(point));
		maxTimerRef = StartCoroutine(MaxTimer());
	}

	private IEnumerator RunRoutine(Vector3 runTarget)
	{
		while (true)
		{
			if(MoveCaller(runTarget))
			{
				break;
			}
			yield return null;
		}
		if (maxTimerRef != null)
		{
			StopCoroutine(maxTimerRef);
		}
		runningAway = false;
		stillRunningAway = false;
	}

	private IEnumerator MaxTimer()
	{
		yield return new WaitForSeconds(5);
		runningAway = false;
	}
}
