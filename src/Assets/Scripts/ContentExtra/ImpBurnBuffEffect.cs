/*
 * Puts an ImpExplosionBuff on the target, carrying the damage worked out in LoadAttributes along
 * with the sprites and effect object the explosion needs later.
 */
using UnityEngine;

// applies imp burn buff explosion
public class ImpBurnBuffEffect : EffectBase
{
	[SerializeField] private Sprite buffSprite;
	[SerializeField] private Sprite burnBuffSprite;
	[SerializeField] private GameObject fxObject;
	[SerializeField] private float baseDamage = 2f;
	[SerializeField] private float scale = 20f;

	private float totalDamage;

	// static scale is dmg% of ap

	#region Effect Interface
	public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
	{
		if (!target) return;

		// receive buff cloud explosion
		ImpExplosionBuff explosionBuff = new ImpExplosionBuff
		{
			DamageBase = totalDamage,
			FXObject = fxObject,
			Sprite = this.buffSprite,
			SpriteBurn = this.burnBuffSprite,
		};

		target.GetComponent<BuffController>().ReceiveBuff(explosionBuff, owner);
	}

	public override void LoadAttributes(AttributeController attributeController)
	{
		// scale is a percentage of "ap", e.g. scale 20 with 50 ap adds 10, before base damage and
		// "dmg" are added.
		AttributeValue tempDamage = attributeController.GetAttribute("ap") * scale / 100f;
		totalDamage = baseDamage + tempDamage + attributeController.GetAttribute("dmg");
    }
	#endregion
}
