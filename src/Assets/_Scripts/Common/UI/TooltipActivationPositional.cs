/*
 * Shows only the tooltip presets that match the hero's party slot: when the attribute operator
 * reports a new party hero, every cluster is hidden and the cluster at the hero's Index is shown
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class TooltipActivationPositional : MonoBehaviour
{
    private HeroDataRework heroData;
    private TooltipAttributeOperator tooltipAttributeOperator;

    [SerializeField] List<TooltipActivationPositionalAux> clusters = new List<TooltipActivationPositionalAux>();

    private void Awake()
    {
        heroData = gameObject.GetComponentPlugged<HeroDataRework>();
        tooltipAttributeOperator = gameObject.GetComponentPlugged<TooltipAttributeOperator>();
    }

    private void Start()
    {
        tooltipAttributeOperator.OnPartyHeroChange += OnPartyHeroChange;
    }

    private void OnPartyHeroChange(PartyHero partyHero)
    {
        // A null hero or an Index of -1 leaves the current visibility unchanged.
        if (!partyHero || partyHero.Index == -1)
            return;

        foreach (var cluster in clusters)
        {
            cluster.SetHidden(true);
        }

        // clusters needs an entry for every Index that can arrive, or this lookup throws.
        clusters[partyHero.Index].SetHidden(false);
    }
}

[System.Serializable]
public class TooltipActivationPositionalAux
{
    [SerializeField] List<TooltipPreset> presets = new List<TooltipPreset>();


    public void SetHidden(bool hidden)
    {
        foreach (var preset in presets)
        {
            preset.Hidden = hidden;
        }
    }
}
