/*
 * Skill that applies its effects to the party member paired opposite the caster. Start maps the
 * caster's party position to a partner slot, and GetPartner resolves that slot through the party
 * pairing list or to the king. TrySkill runs every effect on the partner with the caster's
 * attributes loaded, and fails when there is no partner.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetPartyInverseSkill : BaseSkill
{
	[SerializeField]
	private List<EffectBase> effects = new List<EffectBase>();

	[SerializeField]
	private bool emptyTargetsKing;

	private int partner = -1;

	private EntityController entityController;

	private AttributeController attributeController;

	private void Awake()
	{
		entityController = base.gameObject.GetComponentPlugged<EntityController>();
		attributeController = base.gameObject.GetComponentPlugged<AttributeController>();
	}

	protected override void Start()
	{
		base.Start();
		int partyDataPosition = entityController.GetPartyDataPosition();
		if (partyDataPosition == -1)
		{
			return;
		}
		// Positions 0 and 2 pair with each other, as do 1 and 3; position 4 maps to itself, which
		// GetPartner treats as the king.
		switch (partyDataPosition)
		{
		case 0:
			partner = 2;
			break;
		case 1:
			partner = 3;
			break;
		case 2:
			partner = 0;
			break;
		case 3:
			partner = 1;
			break;
		case 4:
			partner = 4;
			break;
		default:
			partner = -1;
			break;
		}
	}

	public override bool TrySkill(out float cooldown)
	{
		// Zero cooldown is returned on both success and failure.
		cooldown = 0f;
		EntityController partnerController = GetPartner();
		if (!partnerController)
		{
			return false;
		}
		foreach (EffectBase effect in effects)
		{
			effect.LoadAttributes(attributeController);
			effect.Activate(partnerController, entityController, base.gameObject);
		}
		OnSkillActivated?.Invoke();
		return true;
	}

	public EntityController GetPartner()
	{
		if (partner == -1)
		{
			return null;
		}
		EntityController entityController = null;
		if (partner != 4)
		{
			// Takes the first pairing entry whose slot equals partner.
			List<(int, HeroDataRework, EntityController)> list = PartyController.Instance.PartyPairingList.Where(((int, HeroDataRework, EntityController) a) => a.Item1 == partner).ToList();
			if (!list.IsEmpty())
			{
				entityController = list[0].Item3;
			}
		}
		// Falls back to the king for slot 4, or when no hero holds the slot and emptyTargetsKing
		// is set.
		if (partner == 4 || (!entityController && emptyTargetsKing))
		{
			entityController = KingController.Instance?.GetComponent<EntityController>();
		}
		return entityController;
	}
}
