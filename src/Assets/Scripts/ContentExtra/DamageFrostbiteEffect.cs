/*
 * Deals damage to a target and raises it when the target holds an active "Frostbite" buff. The
 * first hit on an active buff marks it broken and takes the larger multiplier, and later hits take
 * the smaller one; a break or standard sound plays to match. Until LoadAttributes runs, only the
 * base damage set in Awake is used.
 */
using UnityEngine;

public class DamageFrostbiteEffect : EffectBase
{
	[SerializeField] private float damage = 0f;
	[SerializeField] private float damagePerLevel = 0f;
	[Range(0, 1)]
	[SerializeField] private float sfxStandardVolume = 1f;
	[SerializeField] private AudioClip sfxStandard;
	[Range(0, 1)]
	[SerializeField] private float sfxBreakVolume = 1f;
	[SerializeField] private AudioClip sfxBreak;

	private float damageBreak = 2.5f;
	private float damageAfterBreak = 1.25f;
	private AttributeValue damageAttribute = null;

    private void Awake()
    {
		Debug.Log("DEPRECATED DAMAGE AT: " + gameObject.name + " - " + transform.root.gameObject.name);
		damageAttribute = new AttributeValue(damage, 0);
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
		if (!target) return;

		BuffController buffController = target.GetComponent<BuffController>();
		if (!buffController) return;

		float finalDamage = damageAttribute.Value;

		// check if different bolt break damage should happen
		// make sure break only works once
		if (buffController.TryGetBuff("Frostbite", out BuffBase res))
		{
			// Any buff stored under the "Frostbite" id is cast to FrostbiteBuff.
			FrostbiteBuff bolt = (FrostbiteBuff)res;
			if (bolt.Active)
			{
				if (!bolt.Broken)
				{
					// Example: with 4 damage, the breaking hit deals 4 × 2.5 = 10, and each later
					// hit while the buff stays active deals 4 × 1.25 = 5.
					finalDamage *= damageBreak;
					bolt.SetBroken();
				}
				else finalDamage *= damageAfterBreak;

				// break sfx
				if (sfxBreak) Audio.SoundManager.Play(sfxBreak, sfxBreakVolume * AudioVolumes.EffectVolume, false);
			}
			// standard sfx otherwise
			else if (sfxStandard) Audio.SoundManager.Play(sfxStandard, sfxStandardVolume * AudioVolumes.EffectVolume, false);
		}
		// standard sfx
		else if (sfxStandard) Audio.SoundManager.Play(sfxStandard, sfxStandardVolume * AudioVolumes.EffectVolume, false);


		target.GetComponent<Health>()?.TakeDamage(new DamagePayload(finalDamage, owner));
	}

    public override void LoadAttributes(AttributeController attributeController)
    {
		// Level scaling is added before the owner's "dmg" attribute, e.g. base 3 at level 2 with
		// 0.5 per level gives 4, plus dmg.
		this.damageAttribute = new AttributeValue(damage + (attributeController.GetLevel() * damagePerLevel), 0) + attributeController.GetAttribute("dmg");
	}
}
