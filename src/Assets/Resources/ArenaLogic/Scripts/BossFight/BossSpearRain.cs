/*
 * Fills the arena with a grid of effect invocations. Start shrinks the spawner's screen bounds by
 * borderMargin. Each TrySkill then walks rows from the top-left corner to the right and downward,
 * invoking the effect at every grid point, optionally jittered and clamped to the screen. It
 * always succeeds and never reports a cooldown.
 */
using UnityEngine;

public class BossSpearRain : BaseSkill
{
	[SerializeField]
	private Vector2 borderMargin;

	[SerializeField]
	private Vector2 randomRange;

	[SerializeField]
	private float distBase = 2f;

	[SerializeField]
	private InvokeAtTargetEffect invokeAtTargetEffect;

	private EntityController entity;

	private AttributeController attributeController;

	private Vector2 bounds;

	private void Awake()
	{
		entity = base.gameObject.GetComponentPlugged<EntityController>();
		attributeController = base.gameObject.GetComponentPlugged<AttributeController>();
	}

	protected override void Start()
	{
		bounds = CombatSpawner.Instance.ScreenBounds - borderMargin;
	}

	public override bool TrySkill(out float cooldown)
	{
		cooldown = 0f;
		Vector2 vector = new Vector2(-bounds.x, bounds.y);
		// Cell counts are rounded up so spacing never exceeds distBase. For example, bounds.x 8
		// and distBase 2.5 give ceil(6.4) = 7 columns of width 16/7 ≈ 2.29, and the inclusive loop
		// places 8 points per row with both edges included.
		int num = Mathf.CeilToInt(bounds.x * 2f / distBase);
		int num2 = Mathf.CeilToInt(bounds.y * 2f / distBase);
		float x = bounds.x * 2f / (float)num;
		float num3 = bounds.y * 2f / (float)num2;
		if (attributeController)
		{
			invokeAtTargetEffect.LoadAttributes(attributeController);
		}
		for (int i = 0; i <= num2; i++)
		{
			for (int j = 0; j <= num; j++)
			{
				invokeAtTargetEffect.DirectInvoke(GetRandomSpawnPoint(vector), entity, base.gameObject);
				vector += new Vector2(x, 0f);
			}
			vector -= new Vector2(0f, num3);
			vector.x = -bounds.x;
		}
		return true;
	}

	private Vector2 GetRandomSpawnPoint(Vector2 spawnPoint)
	{
		// A zero range returns the grid point unchanged and unclamped; otherwise each axis is
		// offset uniformly within plus or minus its range.
		if (randomRange == Vector2.zero)
		{
			return spawnPoint;
		}
		return CombatSpawner.Instance.ClampToScreen(spawnPoint + new Vector2(Random.Range(0f - randomRange.x, randomRange.x), Random.Range(0f - randomRange.y, randomRange.y)));
	}
}
