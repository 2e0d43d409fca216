/*
 * Buff that waits for its host to die. If the host also carries the ImpDoTBuff burn at that
 * moment, it spawns the effect object and gives each other unit found in the radius a new burn
 * holding a share of the accumulated burn damage. Each of those units also gets a fresh copy of
 * this buff, so the explosion can chain from unit to unit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// header buff that passes down on death
public class ImpExplosionBuff : BuffBase
{
	public Sprite SpriteBurn;
	public GameObject FXObject;

	// references
	private Health health;
	private BuffController controller;
	private EntityController owner;
	private EntityController target;
	private BuffIcon icon;

	// params
	public float DamageBase = 1f;


	// static
	private float scale = 0.5f;
	private readonly float radius = 2f;

	public ImpExplosionBuff()
	{
		Id = "ImpExplosion";
	}

	public override bool Activate(BuffController buffController, EntityController _owner)
	{
		controller = buffController;
		health = buffController.GetComponent<Health>();
		// Explosion runs when the host's Health raises its death event.
		health.OnDiedEvent += Explosion;
		target = buffController.GetComponent<EntityController>();
		owner = _owner;

		if (Sprite)
		{
			icon = buffController.RequestBuffIcon(Id);
			icon.SetUp(Sprite, true);
		}

		return true;
	}

	/// <summary>
	/// Re-applying this buff leaves the existing instance unchanged.
	/// </summary>
	public override void Stack(BuffBase newInstance)
	{
    }

	public override void Deactivate()
	{
	}

	private void Explosion(Health a)
	{
		if (!controller.TryGetBuff(ImpDoTBuff.StaticId, out BuffBase res))
		{
			return;
		}

		// The search passes the owner's team; if nothing is found, the chain stops before any
		// effect is spawned.
		if(!TargetSelectionHelper.GetAllUnitsInRadius(controller.transform.position, radius, out List<EntityController> found, owner.Team))
        {
			return;
        }

		if (FXObject) UnityEngine.Object.Instantiate(FXObject, controller.transform.position, Quaternion.identity);

        // exclude self in division
        found.Remove(target);
		// The host is removed so it neither shares the damage nor gets new buffs; if it was the
		// only unit found, the effect has spawned but nothing spreads.
		if (found.IsEmpty())
		{
			return;
        }

		// get burn buff
		ImpDoTBuff impBuff = (ImpDoTBuff)res;
		// spread dot damage
		float spreadDamage = Mathf.Max(impBuff.DamageBase, (impBuff.DamageAccumulated * scale) / found.Count);

		// fore each found units in radius, apply the remaining dot damage
		foreach(EntityController units in found)
        {
			// Spread damage is never below the burn's base, e.g. 40 accumulated × 0.5 over 2 units
			// gives 10 each unless the base is higher.
			BuffController buffController = units.GetComponent<BuffController>();

			// buff with damage spread off
			ImpDoTBuff applyBuff = new ImpDoTBuff
			{
				DamageBase = DamageBase,
				DamageAccumulated = spreadDamage,
				Id = ImpDoTBuff.StaticId,
				Sprite = SpriteBurn
			};
			// The new burn takes this buff's DamageBase, not the original burn's.
			buffController.ReceiveBuff(applyBuff, owner);

			// buff to explode next time
			ImpExplosionBuff applyExplosion = new ImpExplosionBuff
			{
				DamageBase = DamageBase,
				SpriteBurn = SpriteBurn,
				FXObject = FXObject,
				Sprite = this.Sprite
			};
			buffController.ReceiveBuff(applyExplosion, owner);
        }
	}
}
