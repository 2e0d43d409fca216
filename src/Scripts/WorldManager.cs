/*
 * Drives the zone selection screen. It picks the last enabled zone as the first selection and lets
 * the player toggle one selected zone at a time. Each change updates the title, tooltip, proceed
 * button and ZonesManager's current zone. AdvanceToShop moves on to the shop scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Lean.Localization;

public class WorldManager : MonoBehaviour
{
    [SerializeField]
    private List<ZoneBehaviour> zones = new List<ZoneBehaviour>();
    [SerializeField]
    private Button button;
    [SerializeField]
    private TMP_Text buttonText;
    [SerializeField]
    private Color colorOff;
    [SerializeField]
    private Color colorOn;
    [SerializeField]
    private TMP_Text title;
    [SerializeField]
    private ZoneTooltip tooltip;
    private CampaignSaveData data;
    private ZoneBehaviour selectedZone;

    private System.Collections.IEnumerator Start()
    {
        title.text = LeanLocalization.GetTranslationText("selectazone");
        yield return null;
        yield return null;

        // Walks the list from the end. With zones [enabled, enabled, Disabled], i=1 checks index 2
        // and skips it, then i=2 selects index 1 and stops.
        for (int i = 1; i <= zones.Count; i++)
        {
            if (zones[zones.Count - i].ZoneState != ZoneStates.Disabled)
            {
                zones[zones.Count - i].gameObject.AddComponent<FirstSelect>();
                yield break;
            }
        }
    }

    /// <summary>
    /// Choosing the selected zone again deselects it; choosing another zone first deselects the
    /// previous one.
    /// </summary>
    public void SetActiveZone(ZoneBehaviour zone)
    {

        if (selectedZone == zone)
        {
            Deactivation();
            return;
        }
        if (selectedZone)
        {
            selectedZone.DeselectZone();
        }
        Activation(zone);
    }

    public void AdvanceToShop(){
        HeroDataManager.Instance.CheckUnlockedHeroes();
        LevelLoader.Instance.GoToScene("Shop Rework First");
    }

    private void Activation(ZoneBehaviour zone)
    {
        // The translation key is the zone name lowercased without spaces, so "Dark Forest" looks
        // up "darkforest".
        title.text = LeanLocalization.GetTranslationText(zone.Data.Name.ToLower().Replace(" ", ""));
        selectedZone = zone;
        button.interactable = true;
        button.GetComponent<BounceOnHover>().enabled = true;
        tooltip.SetUp(zone.Data, zone.ZoneIsRight);
        buttonText.color = colorOn;
        ZonesManager.Instance.SetCurrentZone(zone.Data);
    }

    /// <summary>
    /// Needs a selected zone, which SetActiveZone guarantees by calling this only for the current
    /// one.
    /// </summary>
    private void Deactivation()
    {
        button.interactable = false;
        title.text = LeanLocalization.GetTranslationText("selectazone");
        button.GetComponent<BounceOnHover>().enabled = false;
        tooltip.gameObject.SetActive(false);
        selectedZone.DeselectZone();
        selectedZone = null;
        buttonText.color = colorOff;
    }
}
