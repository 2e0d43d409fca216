/*
 * Keeps four versions of a skill's title, cooldown and description, and copies one set into the
 * linked TooltipPresetSkill whenever the tooltip attribute operator reports a different party
 * hero. Awake fetches the operator and Start subscribes to its event, so the operator has to be
 * found by Awake for Start to work.
 */
using UnityEngine;

public class TooltipPresetSkillPositional : MonoBehaviour
{
    [SerializeField] TooltipPresetSkill tooltipPreset;

    [TextArea(2, 5)]
    public string TitleFront;
    [TextArea(2, 5)]
    public string TitleLeft;
    [TextArea(2, 5)]
    public string TitleRight;
    [TextArea(2, 5)]
    public string TitleBack;
    [TextArea(2, 5)]
    public string CooldownFront;
    [TextArea(2, 5)]
    public string CooldownLeft;
    [TextArea(2, 5)]
    public string CooldownRight;
    [TextArea(2, 5)]
    public string CooldownBack;
    [TextArea(2, 5)]
    public string DescriptionFront;
    [TextArea(2, 5)]
    public string DescriptionLeft;
    [TextArea(2, 5)]
    public string DescriptionRight;
    [TextArea(2, 5)]
    public string DescriptionBack;

    private HeroDataRework heroData;
    private TooltipAttributeOperator tooltipAttributeOperator;

    private void Awake()
    {
        heroData = gameObject.GetComponentPlugged<HeroDataRework>();
        tooltipAttributeOperator = gameObject.GetComponentPlugged<TooltipAttributeOperator>();
    }

    private void Start()
    {
        tooltipAttributeOperator.OnPartyHeroChange += OnPartyHeroChange;
    }

    /// <summary>
    /// A null hero or an Index of -1 keeps the texts already copied.
    /// </summary>
    private void OnPartyHeroChange(PartyHero partyHero)
    {
        if (!partyHero || partyHero.Index == -1)
            return;

        // Slot order is 0 Front, 1 Left, 2 Back; any other Index, such as 3, falls through to the
        // Right texts.
        switch (partyHero.Index)
        {
            case 0:
                tooltipPreset.Title = TitleFront;
                tooltipPreset.Cooldown = CooldownFront;
                tooltipPreset.Description = DescriptionFront;
                break;
            case 1:
                tooltipPreset.Title = TitleLeft;
                tooltipPreset.Cooldown = CooldownLeft;
                tooltipPreset.Description = DescriptionLeft;
                break;
            case 2:
                tooltipPreset.Title = TitleBack;
                tooltipPreset.Cooldown = CooldownBack;
                tooltipPreset.Description = DescriptionBack;
                break;
            default:
                tooltipPreset.Title = TitleRight;
                tooltipPreset.Cooldown = CooldownRight;
                tooltipPreset.Description = DescriptionRight;
                break;
        }
    }
}
