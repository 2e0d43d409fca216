/*
 * A deity selection panel. Open loads the active deities, marks them, disables continue, writes
 * the title and shows the panel. SelectDeity adds or removes one index and drops the oldest picks
 * so the count never exceeds TotalDeities; Close(true) commits the selection to MythicData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Lean.Localization;

public class ShrineOverlay : MonoBehaviour
{
    [SerializeField] GameObject panel;
    [SerializeField] List<DeityController> deities = new List<DeityController>();
    [SerializeField] TMP_Text title;
    [SerializeField] Button continueButton;
    [SerializeField] DeityIconController iconController;

    List<int> currentSelected = new List<int>();

    public void SelectDeity(int index, bool selecting)
    {
        // Continue becomes usable only after a selection change, and only while a swap is allowed.
        continueButton.interactable = MythicData.CanSwap;
        if (selecting)
        {
            currentSelected.Add(index);
            // The oldest picks are dropped first: with 2 slots and [1, 3] selected, picking 4
            // leaves [3, 4].
            while (currentSelected.Count > MythicData.TotalDeities)
            {
                currentSelected.RemoveAt(0);
            }
            // Every deity's state is refreshed, so one dropped by the trim is shown as deselected.
            deities.ForEach(x => x.SetState(currentSelected.Contains(x.Index)));
        }
        else
        {
            currentSelected.Remove(index);
            deities.ForEach(x => x.SetState(currentSelected.Contains(x.Index)));
        }
    }

    public void Open()
    {
        currentSelected = new List<int>(MythicData.GetActiveDeities());
        deities.ForEach(x => x.SetState(currentSelected.Contains(x.Index)));
        continueButton.interactable = false;

        // While a swap is allowed the title asks for TotalDeities picks, using the plural suffix
        // only above 1; otherwise it asks for one token.
        title.text = MythicData.CanSwap ? LeanLocalization.GetTranslationText("MythicTitleSelectPre") + string.Format(" {0} ", MythicData.TotalDeities) + (MythicData.TotalDeities > 1 ? LeanLocalization.GetTranslationText("MythicTitleSelectPost") : LeanLocalization.GetTranslationText("MythicTitleSelectPostSingular")) : LeanLocalization.GetTranslationText("MythicTitlePayPre") + " 1 " + LeanLocalization.GetTranslationText("MythicTitlePayPost");
        panel.SetActive(true);
    }

    public void Close(bool confirm)
    {
        if (confirm)
            MythicData.SetActiveDeities(currentSelected);
        panel.SetActive(false);
    }
}
