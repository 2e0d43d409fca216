/*
 * Fills up to four optional text fields of a tooltip, each holding a simple and an advanced
 * variant. SetUpCell uses the same string for both and locks shifting, while SetUpRefText shows
 * the simple one and lets Update switch between them. Every text goes through ColorManager's tag
 * replacement, and its font size is rescaled from the size cached in Awake.
 */
using TMPro;
using UnityEngine;

public class TooltipCell : MonoBehaviour
{
    [SerializeField] private TMP_Text title;
    [SerializeField] private TMP_Text synergy;
    [SerializeField] private TMP_Text description;
    [SerializeField] private TMP_Text small;
    [SerializeField] private (string, string) titleRef;
    [SerializeField] private (string, string) synergyRef;
    [SerializeField] private (string, string) descriptionRef;
    [SerializeField] private (string, string) smallRef;
    [SerializeField] public TooltipPreset Preset;
    [SerializeField] public GameObject statPrefab;

    /// <summary>
    /// Only true after SetUpRefText; while it is false, Update does nothing.
    /// </summary>
    private bool textAllowsShift = false;
    private float titleSize;
    private float synergySize;
    private float descriptionSize;
    private float smallSize;

    /// <summary>
    /// Tracks which variant is showing, starting on the simple one.
    /// </summary>
    private bool showingSimpleText = true;
    
    /// <summary>
    /// Caching the authored sizes keeps repeated rescaling from compounding.
    /// </summary>
    private void Awake()
    {
        if (title) titleSize = title.fontSize;
        if (synergy) synergySize = synergy.fontSize;
        if (description) descriptionSize = description.fontSize;
        if (small) smallSize = small.fontSize;
    }


    private void Update()
    {
        if (textAllowsShift == false) return;

        // Holding Shift, or having the advanced-tooltip setting on, swaps to the Item2 texts once;
        // the flag stops the fields from being rebuilt every frame.
        if (InputManager.PlayerControls.ShopActions.Shift.IsPressed() ||
            InputManager.PlayerControls.ShopActions.Shift.IsPressed() || 
            TooltipManager.Instance.showAdvancedTooltips)
        {
            if (showingSimpleText)
            {
                showingSimpleText = false;
                ChangeVisualText(titleRef.Item2, synergyRef.Item2, descriptionRef.Item2, smallRef.Item2);
            }
        }

        // Reverting needs the release frame itself, so with the setting on, the advanced text
        // stays after Shift is let go.
        if (InputManager.PlayerControls.ShopActions.Shift.WasReleasedThisFrame() && showingSimpleText == false && TooltipManager.Instance.showAdvancedTooltips == false)
        {
            showingSimpleText = true;
            ChangeVisualText(titleRef.Item1, synergyRef.Item1, descriptionRef.Item1, smallRef.Item1);
        }
    }


    public void CleanUpFields()
    {
        if (title) title.text = "";
        if (synergy) synergy.text = "";
        if (description) description.text = "";
        if (small) small.text = "";
    }

    public void SetUpCell(string _title, string _synergy, string _description, string _small)
    {
        textAllowsShift = false;

        titleRef = (_title, _title);
        synergyRef = (_synergy, _synergy);
        descriptionRef = (_description, _description);
        smallRef = (_small, _small);

        ChangeVisualText(_title, _synergy, _description, _small);
    }
    
    public void SetUpRefText((string, string) _title, (string, string) _synergy, (string, string) _description, 
    (string, string) _small)
    {
        textAllowsShift = true;

        titleRef = _title;
        synergyRef = _synergy;
        descriptionRef = _description;
        smallRef = _small;

        ChangeVisualText(_title.Item1, _synergy.Item1, _description.Item1, _small.Item1);
    }


    public void ChangeVisualText(string _title, string _synergy, string _description, string _small)
    {
        CleanUpFields();

        // With the extra-size option, a description authored at 20 becomes 30, while title and
        // small grow by 1.15 and synergy by 1.3.
        float value1 = 1f; float value2 = 1f; float value3 = 1f; float value4 = 1f;
        if(TooltipSizeExtra.GetTooltipSizeExtra())
        {
            value1 = 1.15f; value2 = 1.3f;
            value3 = 1.50f; value4 = 1.15f;
        }

        if (title)
        {
            title.text = ColorManager.Instance.ReplaceColorTags(_title);
            title.fontSize = titleSize * value1;
        }

        if (synergy)
        {
            synergy.text = ColorManager.Instance.ReplaceColorTags(_synergy);
            synergy.fontSize = synergySize * value2;
        }

        if (description)
        {
            description.text = ColorManager.Instance.ReplaceColorTags(_description);
            description.fontSize = descriptionSize * value3;
        }

        if (small)
        {
            small.text = ColorManager.Instance.ReplaceColorTags(_small);
            small.fontSize = smallSize * value4;
        }
        
        // A field whose simple and advanced texts are both empty loses its GameObject. Afterwards
        // the destroyed reference converts to false, so later calls skip that field.
        if(titleRef.Item1 == "" && titleRef.Item2 == "" && title)
            Destroy(title.gameObject);

        if(synergyRef.Item1 == "" && synergyRef.Item2 == "" && synergy)
            Destroy(synergy.gameObject);

        if(descriptionRef.Item1 == "" && descriptionRef.Item2 == "" && description)
            Destroy(description.gameObject);

        if(smallRef.Item1 == "" && smallRef.Item2 == "" && small)
            Destroy(small.gameObject);
    }
}
