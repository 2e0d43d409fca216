/*
 * One clickable mutation option: clicking writes its mutation number through the selection
 * controller, which closes the picker, and hovering shows a tooltip built from this option's
 * attribute controller. Its icon follows the current combat zone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MutationSelection : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField]
	private MutationSelectionController mutationSelectionController;
	[SerializeField]
	private int mutation = 1;
	[SerializeField]
	private AttributeController attributeController;
	[SerializeField]
	private List<Sprite> mutationSprites = new List<Sprite>();
	[SerializeField]
	private TooltipColumnOrder tooltipColumnOrder;

	[SerializeField]
	private Image mutationImage;

	private void Start()
	{
		var index = 0;
		// Frost, Deep and Koiland use icons 1 to 3; every other zone uses icon 0.
		switch (CombatManager.Instance.Zone.zoneId)
		{
			case ZoneId.Frost:
				index = 1;
				break;
			case ZoneId.Deep:
				index = 2;
				break;
			case ZoneId.Koiland:
				index = 3;
				break;
		}

		mutationImage.sprite = mutationSprites.SafeIndex(index);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		mutationSelectionController.SetMutation(mutation);
		TooltipManager.Instance?.End();
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// No tooltip opens while a drag passes over the option.
		if(eventData.dragging)
		{
			return;
		}
		TooltipManager.Instance?.BasicSetup();
		TooltipManager.Instance?.SetHeroWithPreset(null, tooltipColumnOrder, attributeController);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		TooltipManager.Instance?.End();
	}
}
