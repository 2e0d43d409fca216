/*
 * Settings for one tooltip entry: its TooltipType, whether it needs Shift, whether it is hidden,
 * and which AttributeController supplies its values.
 */
using System.Collections.Generic;
using UnityEngine;

public class TooltipPreset : MonoBehaviour
{
    public TooltipType Preset;
    public bool OnlyVisibleWithShift = false;
    /// <summary>
    /// Switched per party slot by TooltipActivationPositionalAux.
    /// </summary>
    public bool Hidden = false;
    [SerializeField] AttributeController overrideAtt;


    private string title;
    private string titleAlt;
    private string subTitle;
    private string subTitleAlt;
    private string description;
    private string descriptionAlt;
    private string flavor;
    private string flavorAlt;
    List<string> Status = new List<string>();

    /// <summary>
    /// Without an inspector override, the AttributeController on the same object is used;
    /// GetAttOverride returns null if neither exists.
    /// </summary>
    private void Awake()
    {
        if (!overrideAtt)
        {
            overrideAtt = GetComponent<AttributeController>();
        }
    }

    public void ChangePreset(TooltipType _preset)
    {
        Preset = _preset;
    }

    public AttributeController GetAttOverride()
    {
        return overrideAtt;
    }
}
