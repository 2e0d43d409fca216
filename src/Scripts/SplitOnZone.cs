/*
 * Forwards an effect activation to one of six serialized child-effect lists, picked by the zone id
 * of the current combat zone; zones without their own list use the else list. Attribute loading is
 * passed to the children of all six lists whatever the zone, so a child is prepared even if the
 * current zone never selects it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SplitOnZone : EffectBase
{
	[SerializeField]
	private List<EffectBase> forestEffects = new List<EffectBase>();
	[SerializeField]
	private List<EffectBase> frostEffects = new List<EffectBase>();
	[SerializeField]
	private List<EffectBase> deepEffects = new List<EffectBase>();
	[SerializeField]
	private List<EffectBase> koiEffects = new List<EffectBase>();
	[SerializeField]
	private List<EffectBase> dreekEffects = new List<EffectBase>();
	[SerializeField]
	private List<EffectBase> elseEffects = new List<EffectBase>();

	public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
	{
		// The zone is read on every call, so one instance can run different lists in different
		// zones; an empty list makes activation do nothing.
		switch (CombatManager.Instance.Zone.zoneId)
		{
			case ZoneId.Forest:
				forestEffects.ForEach(x => x.Activate(target, owner, activator));
				break;
			case ZoneId.Frost:
				frostEffects.ForEach(x => x.Activate(target, owner, activator));
				break;
			case ZoneId.Deep:
				deepEffects.ForEach(x => x.Activate(target, owner, activator));
				break;
			case ZoneId.Koiland:
				koiEffects.ForEach(x => x.Activate(target, owner, activator));
				break;
			case ZoneId.Dreek:
				dreekEffects.ForEach(x => x.Activate(target, owner, activator));
				break;
			// Any zone id not matched above runs elseEffects.
			default:
				elseEffects.ForEach(x => x.Activate(target, owner, activator));
				break;
		}
	}

	public override void LoadAttributes(AttributeController attributeController)
	{
		forestEffects.ForEach(x => x.LoadAttributes(attributeController));
		frostEffects.ForEach(x => x.LoadAttributes(attributeController));
		deepEffects.ForEach(x => x.LoadAttributes(attributeController));
		koiEffects.ForEach(x => x.LoadAttributes(attributeController));
		dreekEffects.ForEach(x => x.LoadAttributes(attributeController));
		elseEffects.ForEach(x => x.LoadAttributes(attributeController));
	}
}
