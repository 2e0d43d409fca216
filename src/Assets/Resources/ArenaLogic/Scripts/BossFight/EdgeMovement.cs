/*
 * Moves an entity around a closed loop of waypoints on the arena edge, advancing to the next point
 * in its current direction on arrival. Every cooldown seconds it may reverse so it moves away from
 * the closest nearby unit, but never while either end of its segment is a corner. ResetMovement
 * re-anchors the entity to the loop, and GetOppositePoint gives a teleport destination on the same
 * loop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EdgeMovement : MovementOperator
{
	[SerializeField]
	private float distanceIdeal = 6f;

	/// <summary>
	/// The points run clockwise from the top-left corner, so index + 1 is the clockwise neighbour.
	/// Targets are matched by exact equality, so corners must appear here with identical values.
	/// </summary>
	[SerializeField]
	private List<Vector2> points = new List<Vector2>
	{
		new Vector2(-8.5f, 2.75f),
		new Vector2(-4.25f, 2.75f),
		new Vector2(0f, 2.75f),
		new Vector2(4.25f, 2.75f),
		new Vector2(8.5f, 2.75f),
		new Vector2(8.5f, 0.35f),
		new Vector2(8.5f, -2.05f),
		new Vector2(8.5f, -4.5f),
		new Vector2(4.25f, -4.5f),
		new Vector2(0f, -4.5f),
		new Vector2(-4.25f, -4.5f),
		new Vector2(-8.5f, -4.5f),
		new Vector2(-8.5f, -2.05f),
		new Vector2(-8.5f, 0.35f)
	};

	[SerializeField]
	private List<Vector2> corners = new List<Vector2>
	{
		new Vector2(-8.5f, 2.75f),
		new Vector2(8.5f, 2.75f),
		new Vector2(8.5f, -4.5f),
		new Vector2(-8.5f, -4.5f)
	};

	[SerializeField]
	private bool isMovingClockwise = true;

	private bool lockedDirection;

	private Vector2 currentTarget;

	private Vector2 previousTarget;

	private EntityController entity;

	private GraphicsContainer graphicsContainer;

	private Transform myTransform;

	[Space]
	[Header("Checks")]
	[SerializeField]
	private float cooldown = 1f;

	private float timer;

	private void OnDrawGizmosSelected()
	{
		List<Vector2> list = new List<Vector2>(points);
		foreach (Vector2 corner in corners)
		{
			list.Remove(corner);
		}
		Gizmos.color = Color.yellow;
		list.ForEach(delegate(Vector2 x)
		{
			Gizmos.DrawWireSphere(x, 1f);
		});
		Gizmos.color = Color.red;
		corners.ForEach(delegate(Vector2 x)
		{
			Gizmos.DrawWireSphere(x, 1f);
		});
	}

	protected override void Awake()
	{
		base.Awake();
		entity = base.gameObject.GetComponentPlugged<EntityController>();
		graphicsContainer = base.gameObject.GetComponentPlugged<GraphicsContainer>();
		myTransform = entity.transform;
	}

	private void Start()
	{
		ResetMovement();
	}

	public void ResetMovement()
	{
		// Snaps to the nearest waypoint and sets the previous target to its neighbour behind the
		// direction of travel.
		currentTarget = points.OrderBy((Vector2 x) => Vector2.Distance(x, myTransform.position)).FirstOrDefault();
		previousTarget = GetNextTarget(isMovingClockwise);
	}

	private void Update()
	{
		if (timer < Time.time)
		{
			TurnBackCheck();
			timer = cooldown + Time.time;
		}
		if (Vector2.Distance(currentTarget, base.transform.position) < 0.1f)
		{
			previousTarget = currentTarget;
			currentTarget = GetNextTarget();
		}
		movementController.Move(currentTarget - (Vector2)base.transform.position, 0f);
	}

	private Vector2 GetNextTarget(bool reverse = false)
	{
		for (int i = 0; i < points.Count; i++)
		{
			if (!(currentTarget == points[i]))
			{
				continue;
			}
			// C# remainder keeps a negative sign, so stepping back from index 0 gives -1, which
			// the check below wraps to the last point. If currentTarget matches no point, zero is
			// returned.
			i += ((isMovingClockwise != reverse) ? 1 : (-1));
			i %= points.Count;
			if (i < 0)
			{
				i = points.Count - 1;
			}
			return points[i];
		}
		return Vector2.zero;
	}

	public Vector2 GetOppositePoint()
	{
		for (int i = 0; i < points.Count; i++)
		{
			if (!(currentTarget == points[i]))
			{
				continue;
			}
			// Jumps half the loop ahead; with the 14 default points, index 2 at (0, 2.75) maps to
			// index 9 at (0, -4.5).
			i += points.Count / 2;
			i %= points.Count;
			return points[i];
		}
		return Vector2.zero;
	}

	private void TurnBackCheck()
	{
		if (lockedDirection || corners.Contains(currentTarget) || corners.Contains(previousTarget))
		{
			return;
		}
		if (!TargetSelectionHelper.GetClosestUnitInRadius(myTransform.position, 30f, out var entity, this.entity.Team))
		{
			return;
		}
		graphicsContainer.LookAt(entity.transform, 2f);
		Vector2 vector = entity.transform.position - myTransform.position;
		if (!(Vector2.Distance(myTransform.position, entity.transform.position) >= distanceIdeal))
		{
			// The value is true on a horizontal segment. vector2 points from the target back to
			// the entity, so its sign is opposite to travel. The entity reverses when the unit
			// lies ahead on the segment axis; when moving toward negative coordinates, a level
			// unit also counts as ahead.
			bool num = !(currentTarget - previousTarget).x.AlmostEquals();
			Vector2 vector2 = (Vector2)myTransform.position - currentTarget;
			if (((!num) ? (vector2.y < 0f == vector.y > 0f) : (vector2.x < 0f == vector.x > 0f)) ? true : false)
			{
				Vector2 vector3 = currentTarget;
				Vector2 vector4 = previousTarget;
				previousTarget = vector3;
				currentTarget = vector4;
				isMovingClockwise = !isMovingClockwise;
			}
		}
	}
}
