/*
 * Keeps a Krasis hero's pet sprite in step with its mutation and zone, and offers a mutation
 * picker from level 3 on. Both values are attributes on the hero's AttributeController:
 * KrasisMutationZone is written here from the combat zone, and KrasisMutation is written by the
 * picker, whose attribute change triggers a sprite swap. The picker spawns beside the current
 * party hero and is removed when that hero is sold or the picker is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;

public class KrasisShopSpriteChanger : MonoBehaviour
{
	[SerializeField]
	private List<Sprite> mutationSprites = new List<Sprite>();
	[SerializeField]
	private MutationSelectionController mutationSelector;

	private HeroDataRework heroData;
	private AttributeController attributeController;
	private TooltipAttributeOperator tooltipAttributeOperator;

	private PartyHero partyHero;
	private bool isLevel3;

	private MutationSelectionController selectorRef;

	private void Awake()
	{
		heroData = gameObject.GetComponentPlugged<HeroDataRework>();
		tooltipAttributeOperator = gameObject.GetComponentPlugged<TooltipAttributeOperator>();
		attributeController = gameObject.GetComponentPlugged<AttributeController>();

	}

	private void Start()
	{
		// The zone must be stored before SwapSprite reads it to choose a sprite block.
		DefineZone();
		SwapSprite();

		tooltipAttributeOperator.OnPartyHeroChange += OnPartyHeroChange;
		tooltipAttributeOperator.OnSetSold += SetSold;
		attributeController.OnAttributeChange += AttributeChange;
		// Applies the current level once, so a hero already at level 3 gets the picker without
		// waiting for a level change.
		OnLevelChange(heroData.Level);
		heroData.OnLevelChange += OnLevelChange;
	}

	private void OnEnable()
	{
		if(ZonesManager.Instance)
		{
			ZonesManager.Instance.OnCurrentZoneChange += OnZoneChange;
		}
	}

	private void OnDisable()
	{
		if(ZonesManager.Instance)
		{
			ZonesManager.Instance.OnCurrentZoneChange -= OnZoneChange;
		}
	}

	private void OnZoneChange()
	{
		DefineZone(true);
		SwapSprite();
	}

	private void DefineZone(bool trample = false)
	{
		// Without trample a stored zone is kept, so the hero keeps the zone it was first set up in
		// until a zone change event overwrites it.
		if(!trample && attributeController.GetAttribute("KrasisMutationZone").Value != 0)
		{
			return;
		}
		// No combat manager or no zone falls back to Forest, stored as 1.
		var currentZone = CombatManager.Instance?.Zone ? CombatManager.Instance.Zone.zoneId : ZoneId.Forest;
		int zone;
		switch (currentZone)
		{
			case ZoneId.Forest:
				zone = 1;
				break;
			case ZoneId.Frost:
				zone = 2;
				break;
			case ZoneId.Deep:
				zone = 3;
				break;
			case ZoneId.Koiland:
				zone = 4;
				break;
			case ZoneId.Dreek:
				zone = 5;
				break;
			default:
				zone = 0;
				break;
		}
		attributeController.SetAttribute("KrasisMutationZone", new AttributeValue(zone));
	}

	private void OnPartyHeroChange(PartyHero partyHero)
	{
		this.partyHero = partyHero;
		ShowSelector();
	}

	private void AttributeChange(string attKey)
	{
		if(attKey != "KrasisMutation")
		{
			return;
		}
		SwapSprite();
	}

	private void OnLevelChange(int currentLevel)
	{
		if(currentLevel < 3)
		{
			return;
		}

		isLevel3 = true;
		ShowSelector();
	}

	private void ShowSelector()
	{
		// Any existing picker is removed first; a new one appears only at level 3, with mutation
		// still 0 and a party hero known.
		if(selectorRef)
		{
			Destroy(selectorRef.gameObject);
		}

		var mutation = (int)attributeController.GetAttribute("KrasisMutation").Value;

		if (!isLevel3 || mutation != 0 || !partyHero)
		{
			return;
		}
		selectorRef = Instantiate(mutationSelector, partyHero.transform.position, Quaternion.identity, partyHero.transform.parent);
		selectorRef.AttributeController = attributeController;
		selectorRef.gameObject.SetActive(true);
	}

	private void SetSold(PartyHero partyHero)
	{
		if(partyHero != this.partyHero)
		{
			return;
		}
		if(selectorRef)
		{
			Destroy(selectorRef.gameObject);
		}
	}

	private void SwapSprite()
	{
		var mutation = (int)attributeController.GetAttribute("KrasisMutation").Value;
		int index;
		switch (mutation)
		{
			case 0:
				index = 0;
				break;
			case 1:
				index = 3;
				break;
			case 2:
				index = 2;
				break;
			case 3:
				index = 1;
				break;
			default:
				index = 0;
				break;
		}

		var zone = (int)attributeController.GetAttribute("KrasisMutationZone").Value;
		// Each zone past the first shifts by a block of four sprites: mutation 1 in zone 3 gives 3
		// + 8 = 11.
		switch (zone)
		{
			case 2:
				index += 4;
				break;
			case 3:
				index += 8;
				break;
			case 4:
				index += 12;
				break;
			case 5:
				index += 16;
				break;
		}

		heroData.PetSprite = mutationSprites.SafeIndex(index);

		if(partyHero)
		{
			partyHero.RefreshImage();
		}
		if(tooltipAttributeOperator.CurrentShopHero)
		{
			tooltipAttributeOperator.CurrentShopHero.RefreshImage();
		}
	}

}
