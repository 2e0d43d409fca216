/*
 * Shop tooltip that follows the mouse and keeps two versions of each of its four texts: a short
 * one and one shown while the shop Shift action is held. The SetUp overloads fill these pairs for
 * a hero, a hero in a slot, a synergy, a token stack or raw strings, and RenderTooltip then shows
 * one version of each and hides empty fields. Update re-renders when Shift changes or Space is
 * released, which only happens while the object is active. End just deactivates it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopTooltip : MonoBehaviour
{
    /// <summary>
    /// Also set by SlotContainer.Awake to the shop's tooltip.
    /// </summary>
    public static ShopTooltip Instance;
    [SerializeField] private Color colorFaded;
    [SerializeField] private Color colorHighlight;
    [SerializeField] private Color colorInfo;
    [SerializeField] private TMP_Text description;
    [SerializeField] private TMP_Text small;
    [SerializeField] private TMP_Text synergies;
    [SerializeField] private TMP_Text title;

    private Camera cam;

    /// <summary>
    /// Each pair is (normal text, text shown while Shift is held).
    /// </summary>
    private (string, string) descriptionText;

    private (string, string) smallText;

    private (string, string) synergiesText;

    private (string, string) titleText;

    private RectTransform rectTransform;

    private bool hideShit = false;

    private void Awake()
    {
        // A second instance destroys itself and keeps the first.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        cam = Camera.main;
        rectTransform = GetComponent<RectTransform>();
    }

    private void Start()
    {
        // Starts hidden; RenderTooltip activates it.
        gameObject.SetActive(false);
    }

    private void Update()
    {
        // Redraws when Space is released, since RenderTooltip does nothing while Space is held.
        if (Input.GetKeyUp(KeyCode.Space)) RenderTooltip();

        FollowMouse();

        if (InputManager.PlayerControls.ShopActions.Shift.WasPressedThisFrame()
            || InputManager.PlayerControls.ShopActions.Shift.WasReleasedThisFrame())
            RenderTooltip();
    }

    public void SetUp(Heroes.Hero hero)
    {
        ClearTexts();
        var _title = hero.Name;
        titleText = (_title, _title);
        var _synergies = "";
        foreach (var synergy in hero.HeroSynergies) _synergies += new ColoredText(synergy.Name, synergy.Color) + " ";
        synergiesText = (_synergies, _synergies);
        // Tier -1 colors every option in parenthesized tier lists.
        var _description = ColorizeByTier(hero.TooltipText, -1, colorHighlight, true);
        var _descriptionExtended = ColorizeByTier(hero.TooltipTextExtended, -1, colorHighlight, true);
        descriptionText = (_description, _descriptionExtended);
        var _small = "(Hold shift for more information)";
        smallText = (_small, hero.FlavorText);
        RenderTooltip();
    }

    public void SetUp(HeroData heroData)
    {
        var hero = heroData.Hero;
        var level = heroData.Level;
        var maxLevel = heroData.Level == heroData.MaxLevel;
        var tokensLeft = heroData.TokensPerLevel - heroData.Tokens;
        // Example: 3 tokens per level with 1 held reads "Level 2 (2 tokens left)" for a level 2
        // hero.
        var _stats = maxLevel ? "max lvl" : tokensLeft + " tokens left";
        var _levelTokens = $"Level {heroData.Level} ({_stats})";
        ClearTexts();
        var _title = hero.Name;
        titleText = (_title, _title);
        var _synergies = _levelTokens + "\n";
        foreach (var synergy in hero.HeroSynergies) _synergies += new ColoredText(synergy.Name, synergy.Color) + " ";
        synergiesText = (_synergies, _synergies);
        var _description = ColorizeByTier(hero.TooltipText, level, colorHighlight, true);
        var _descriptionExtended = ColorizeByTier(hero.TooltipTextExtended, level, colorHighlight, true);
        descriptionText = (_description, _descriptionExtended);
        var _small = "(Hold shift for more information)";
        smallText = (_small, hero.FlavorText);
        RenderTooltip();
    }

    public void SetUp(SynergyData synergy, int amount)
    {
        ClearTexts();
        var coloredName = new ColoredText(synergy.Name, synergy.Color);
        string _title = coloredName;
        titleText = (_title, _title);
        var amountForNextTier = "";
        var bonus = synergy.GetComponent<SynergyBonusBase>();
        // At or above MaxStacks it shows (MAX); otherwise the bonus reports how many more heroes
        // reach the next tier.
        if (bonus.MaxStacks <= amount)
        {
            amountForNextTier = " (MAX)";
        }
        else
        {
            var next = bonus.GetAmountForNextTier(amount);
            amountForNextTier = $"\n(+{next} {(next == 1 ? "hero" : "heroes")} for next tier)";
        }

        var _tier = bonus.GetCurrentTier(amount);
        // A tier of 0 or less is shown as locked.
        var tierNext = (_tier <= 0 ? "(Tier Locked <sprite=10>)" : "Tier " + _tier) + amountForNextTier;
        var _synergies = $"{tierNext}";
        synergiesText = (_synergies, _synergies);
        // Unlike hero text, synergy text goes through TooltipManager's formatter with colorAnyway
        // false, then through ColorManager tag replacement.
        var _description = ColorManager.Instance.ReplaceColorTags(TooltipManager.Instance.formatter.ColorizeByTier(
            synergy.EffectDescription, _tier, synergy.Color, false));
        var _descriptionExtended = ColorManager.Instance.ReplaceColorTags(
            TooltipManager.Instance.formatter.ColorizeByTier(synergy.EffectDescriptionExtended, _tier, synergy.Color,
                false));
        descriptionText = (_description, _descriptionExtended);
        var _small = "(Hold shift for more information)";
        smallText = (_small, synergy.FlavorText);
        RenderTooltip();
    }

    public void SetUp(TokenDisplay token)
    {
        ClearTexts();
        var _title = $"{token.Count}x{new ColoredText(token.Synergy.Name, token.Synergy.Color)}";
        titleText = (_title, _title);
        var _small = "(Drag to a hero in your party to level it up!)";
        smallText = (_small, _small);
        RenderTooltip();
    }

    /// <summary>
    /// Same as the token overload, but takes the synergy and count directly.
    /// </summary>
    public void SetTokenRework(SynergyData data, int count)
    {
        ClearTexts();
        var _title = $"{count}x{new ColoredText(data.Name, data.Color)}";
        titleText = (_title, _title);
        var _small = "(Drag to a hero in your party to level it up!)";
        smallText = (_small, _small);
        RenderTooltip();
    }

    public void SetUp(string title, string synergy, string description, string small)
    {
        ClearTexts();
        titleText = (title, title);
        synergiesText = (synergy, synergy);
        descriptionText = (description, description);
        smallText = (small, small);
        RenderTooltip();
    }

    public void End()
    {
        // Unity's null check on gameObject avoids touching a destroyed tooltip.
        if (gameObject)gameObject.SetActive(false);
    }

    private void FollowMouse()
    {
        cam = Camera.main;
        var pos = cam.ScreenToWorldPoint(Input.mousePosition);
        // Anchors the right edge when the mouse is right of world x 0 and the left edge otherwise,
        // so the tooltip opens toward x 0; the vertical pivot is the mouse's height fraction, e.g.
        // y 270 on a 1080-pixel screen gives 0.25. The position is offset half a unit from the
        // cursor.
        rectTransform.pivot = new Vector2(pos.x > 0 ? 1 : 0, Input.mousePosition.y / cam.pixelHeight);
        transform.position = new Vector3(pos.x - (pos.x > 0 ? 0.5f : -0.5f), pos.y, 0);
    }

    private string ColorizeByTier(string text, int tier, Color color, bool colorAnyway = true)
    {
        
        var index = 0;
        var r = "";
        // Matches a parenthesized group, a number with optional decimals and a trailing s, or a
        // line start up to its last colon; text between matches is copied unchanged.
        for (var match = Regex.Match(text, "\\((.*?)\\)|(\\d+(\\.\\d+)?(s)?)|(^).*:", RegexOptions.Multiline);
             match.Success;
             match = match.NextMatch())
        {
            var value = match.Value;
            r += text.Substring(index, match.Index - index);
            index = match.Index + match.Length;
            string _r;
            // Label lines use the info color, dimmed by 30% if they contain '-' or by 60% if they
            // contain '*'.
            if (value.Contains(":"))
            {
                Color intensity = colorInfo;
                if (value.Contains("-")) intensity = ChangeIntensity(intensity, -0.3f);
                else if (value.Contains("*")) intensity = ChangeIntensity(intensity, -0.6f);
                _r = new ColoredText(value, intensity);
            }
            else if (value.Contains("/"))
            {
                // Parenthesized groups with slashes are per-tier lists; groups without a slash are
                // colored whole, like numbers.
                var t = match.Groups[1].Value;
                _r = $"({Highlight(t, tier, color)})";
            }
            else if (colorAnyway) _r = new ColoredText(value, color);
            else
            {
                // With colorAnyway false, numbers are faded while the tier is 0 or less.
                if (tier > 0) _r = new ColoredText(value, color);
                else _r = new ColoredText(value, colorFaded);
            }

            r += _r;
        }

        // Appends whatever follows the last match.
        r += text.Substring(index, text.Length - index);

        return r;
    }

    private void ClearTexts()
    {
        descriptionText = smallText = synergiesText = titleText = ("", "");
    }

    private void RenderTooltip()
    {
        // While Space is held, SetUp calls only store text without showing it, and releasing Space
        // renders them.
        if (Input.GetKey(KeyCode.Space)) return;
        var hold = InputManager.PlayerControls.ShopActions.Shift.IsPressed();
        var _titleText = hold ? titleText.Item2 : titleText.Item1;
        var _synergiesText = hold ? synergiesText.Item2 : synergiesText.Item1;
        var _descriptionText = hold ? descriptionText.Item2 : descriptionText.Item1;
        var _smallText = hold ? smallText.Item2 : smallText.Item1;
        // Each field is hidden when its chosen text is empty.
        title.gameObject.SetActive(_titleText != "");
        title.text = _titleText;
        synergies.gameObject.SetActive(_synergiesText != "");
        synergies.text = _synergiesText;
        description.gameObject.SetActive(_descriptionText != "");
        description.text = _descriptionText;
        small.gameObject.SetActive(_smallText != "");
        small.text = _smallText;
        gameObject.SetActive(true);
        FollowMouse();
    }

    /// <summary>
    /// Splits on '/' and colors the option at the 1-based position number, fading the rest; -1
    /// colors all. Example: "10/20/30" at tier 2 highlights 20, and tier 0 highlights none.
    /// </summary>
    private string Highlight(string piece, int number, Color color)
    {
        var pieces = piece.Split('/');
        var r = "";
        for (var i = 0; i < pieces.Length; i++)
        {
            if (number == -1)
            {
                r += new ColoredText(pieces[i], color);
            }
            else if (i == number - 1)
            {
                r += new ColoredText(pieces[i], color);
            }
            else
            {
                r += new ColoredText(pieces[i], colorFaded);
            }

            if (i < pieces.Length - 1) r += "/";
        }

        return r;
    }

    /// <summary>
    /// Scales RGB by 1 + percentage and leaves alpha alone; -0.3 gives 70% brightness.
    /// </summary>
    private static Color ChangeIntensity(Color color, float percentage)
    {
        var newColor = color;
        newColor.r *= 1 + percentage;
        newColor.g *= 1 + percentage;
        newColor.b *= 1 + percentage;
        return newColor;
    }
}
