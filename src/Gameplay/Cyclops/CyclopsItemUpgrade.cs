/*
 * At hero level 3, Activate refines one random basic equipped item and records it as
 * LastForgedItem. It then waits for the combat end: OnCombatEnd unhooks itself, calls
 * IncreaseRefineLevelOnly(false) on the item and clears revertFlag. If the player quits to menu
 * while revertFlag is still set, OnQuit calls RefineAndReequip with true on that item.
 */
using System.Linq;
using UnityEngine;

public class CyclopsItemUpgrade : MonoBehaviour
{
	private HeroDataRework heroDataRework;
	private EntityController entityController;
	private bool revertFlag = false;

	public ItemData LastForgedItem { get; set; }

	private void Awake()
	{
		heroDataRework = gameObject.GetComponentPlugged<HeroDataRework>();
		entityController = gameObject.GetComponentPlugged<EntityController>();
	}

	private void OnEnable()
	{
		JustSaveButton.OnQuitToMenu += OnQuit;
	}

	private void OnDisable()
	{
		JustSaveButton.OnQuitToMenu -= OnQuit;
	}

	public void Activate()
	{
		if (heroDataRework.Level != 3)
			return;

		// Candidates are equipped items that are non-null and basic, have a RefineController, and
		// report RefineRemaining() above -1.
		var availableRefines = heroDataRework.Items.Where(x => x != null).Where(x => x.IsBasic).Select(x => x.GetComponent<RefineController>()).Where(x => x != null).Where(x => x.RefineRemaining() > -1);

		if (availableRefines.Count() == 0)
		{
			// Clearing it means CyclopsItemUpgradeFeedback shows nothing for this activation.
			LastForgedItem = null;
			return;
		}

		var selected = availableRefines.Random().RefineAndReequip(entityController);
		LastForgedItem = selected;
		revertFlag = true;

		// Hooked once per successful activation and unhooked inside OnCombatEnd.
		CombatSpawner.Instance.OnCombatEnd += OnCombatEnd;
	}

	private void OnQuit()
	{
		if (!revertFlag || !LastForgedItem)
			return;

		revertFlag = false;
		LastForgedItem.GetComponent<RefineController>().RefineAndReequip(entityController, true);
	}

	private void OnCombatEnd()
	{
		CombatSpawner.Instance.OnCombatEnd -= OnCombatEnd;
		LastForgedItem.GetComponent<RefineController>().IncreaseRefineLevelOnly(false);
		revertFlag = false;
	}
}
