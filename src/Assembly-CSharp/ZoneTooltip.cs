/*
 * Fills a zone tooltip from a ZoneData: localized title, description and flavor text are looked up
 * from keys built from the zone name, and the zone banner is shown. If a heroes container is
 * assigned, one pedestal is spawned per hero, and the panel is sized 200x230 with heroes or
 * 200x160 without. The tooltip is activated last.
 */
using System;
using UnityEngine;

public class ZoneTooltip : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.UI.Image banner;

	[SerializeField]
	private TMPro.TMP_Text description;

	[SerializeField]
	private TMPro.TMP_Text flavorText;

	[SerializeField]
	private GameObject heroesDisplay;

	[SerializeField]
	private HeroPedestal heroesDisplayPrefab;

	[SerializeField]
	private GameObject heroesTitle;

	[SerializeField]
	private TMPro.TMP_Text title;

	public void SetUp(ZoneData zone, bool rightSide = false)
	{
		// Keys are the zone name without spaces, lowercased; "Dark Forest" gives "darkforest",
		// then "darkforestdesc" and "darkforestflavor" for the next two texts.
		title.text = Lean.Localization.LeanLocalization.GetTranslationText(zone.Name.Replace(" ", "").ToLower(), "", (string) null, true);
		description.text = Lean.Localization.LeanLocalization.GetTranslationText(zone.Name.Replace(" ", "").ToLower() + "desc", "", (string) null, true);
		flavorText.text = Lean.Localization.LeanLocalization.GetTranslationText(zone.Name.Replace(" ", "").ToLower() + "flavor", "", (string) null, true);
		banner.sprite = zone.Banner;

		RectTransform rectTransform = GetComponent<RectTransform>();

		if (heroesDisplay)
		{
			if (zone.Heroes.Count > 0)
			{

				// Pedestals from an earlier SetUp are destroyed first, so repeated calls don't
				// stack heroes.
				foreach (Transform child in heroesDisplay.transform)
				{
					GameObject.Destroy(child.gameObject);
				}

				foreach (HeroDataRework hero in zone.Heroes)
				{
					HeroPedestal heroPedestal = GameObject.Instantiate(heroesDisplayPrefab, heroesDisplay.transform);
					heroPedestal.DisplayHero(hero);
				}
				rectTransform.sizeDelta = new Vector2(200, 230);
				if (heroesTitle)
					heroesTitle.SetActive(true);
				if (heroesDisplay)
					heroesDisplay.SetActive(true);
			}
			else
			{
				// With no heroes, the hero row is hidden and the panel uses the shorter height.
				rectTransform.sizeDelta = new Vector2(200, 160);
				if (heroesTitle)
					heroesTitle.SetActive(false);
				if (heroesDisplay)
					heroesDisplay.SetActive(false);
			}
		}

		Vector2 position = rectTransform.anchoredPosition;

		rectTransform.anchoredPosition = position;
		gameObject.SetActive(true);
	}
}
