/*
 * Tooltip preset data for a pet: its name and the level at which it unlocks.
 */
using UnityEngine;

public class TooltipPresetPet: TooltipPreset
{
    [SerializeField] public string PetName;
    public int UnlocksAtLevel;
}
