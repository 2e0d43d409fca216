/*
 * Builds rich-text tooltip strings for heroes and synergies, returned as arrays of paired strings.
 * SetHeroRework and SetUpSynergy gather localized strings and pass description templates through
 * ColorizeByTier or ParseAttributeValue. ColorizeByTier colors numbers, line labels and
 * slash-separated tier lists, highlighting the entry for the current tier. ParseAttributeValue
 * replaces (value){stat} markers with numbers recomputed from an AttributeController. SetUpSynergy
 * builds a temporary AttributeController for the synergy's tier and destroys it once both
 * descriptions are parsed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;

public class TooltipTextFormatting : MonoBehaviour
{
    /// <summary>
    /// Passed as the highlight color to ColorizeByTier for hero descriptions.
    /// </summary>
    [SerializeField]private Color colorHighlight;
    /// <summary>
    /// Base color for line labels ending in a colon in ColorizeByTier, darkened when the label
    /// contains '-' or '*'.
    /// </summary>
    [SerializeField]private Color colorInfo;
    /// <summary>
    /// Tint for values that do not belong to the current tier or level.
    /// </summary>
    [SerializeField]private Color colorFaded;

    /// <summary>
    /// Returns four pairs: the name twice, the level-and-synergies line twice, the tier-colored
    /// short and extended descriptions, and the hint with the flavor text. Example: Level 3,
    /// LoopLevel 0, TokensForNextLevel 5 and Tokens 2 give the level line 'Level 3 (3 tokens
    /// left)', using the translated words.
    /// </summary>
    public (string title, string description)[] SetHeroRework(HeroDataRework heroData, bool isShop = false)
    {
        // Nonzero loop levels are appended after a slash and end with a newline, so the token part
        // moves to the next line.
        string loopLevels = heroData.LoopLevel == 0 ? "" : $" / {Lean.Localization.LeanLocalization.GetTranslationText("HeroExtraLoopLevels", "", null)} {heroData.LoopLevel}\n";
        string heroLevelText = heroData.Level + loopLevels;
        bool isHeroInMaxLevel = heroData.IsMaxLevel();
        int tokensMissing = heroData.TokensForNextLevel - heroData.Tokens;
        string heroTokenText =
                   isHeroInMaxLevel
                       ? Lean.Localization.LeanLocalization.GetTranslationText("max lvl", "", null)
                       : tokensMissing + " " + Lean.Localization.LeanLocalization.GetTranslationText("tokens left", "", null);

        // Creative mode replaces the token count with its own translated text, even at max level.
        if (PlayerPrefs.GetInt("CreativeMode", 0) == 1)
        {
            heroTokenText = Lean.Localization.LeanLocalization.GetTranslationText("MaxHeroLevelCreativeMode", "", null);
        }
        string levelText = Lean.Localization.LeanLocalization.GetTranslationText("Level", "", null) + " " + heroLevelText +$" ({heroTokenText})";

        // The shop variant drops the token part and shows only the level.
        if (isShop)
        {
            levelText = Lean.Localization.LeanLocalization.GetTranslationText("Level", "", null) + " " + heroLevelText;
        }
        string title = heroData.Name;

        string synergiesText = levelText + "\n";
        // Each synergy name is colored with that synergy's color and followed by a space.
        foreach (SynergyData synergyData in heroData.HeroSynergies)
        {
            synergiesText += new ColoredText(
                       Lean.Localization.LeanLocalization.GetTranslationText("synergyName_" + synergyData.Name, "", null),
                       synergyData.Color)
                   + " ";
        }

        // The hero's level is used as the tier, so slash lists in the text highlight the entry at
        // position Level, counting from 1.
        string descriptionText = ColorizeByTier(heroData.TooltipText, heroData.Level, colorHighlight);
        string descriptionExtended = ColorizeByTier(heroData.TooltipTextExtended, heroData.Level, colorHighlight);
        string hint = Lean.Localization.LeanLocalization.GetTranslationText("holdShiftForMoreInfo", "", null);
        return new (string title, string description)[]
                   {
                       (title, title),
                       (synergiesText, synergiesText),
                       (descriptionText, descriptionExtended),
                       (hint, heroData.FlavorText)
                   };
    }

    /// <summary>
    /// Returns four pairs for a synergy with amount heroes: the colored name, the tier line, the
    /// parsed short and extended descriptions, and the hint with the synergy flavor text.
    /// </summary>
    public (string title, string description)[] SetUpSynergy(SynergyData synergy, int amount)
    {
        string title = new ColoredText(
            Lean.Localization.LeanLocalization.GetTranslationText("synergyName_" + synergy.Name, "", null),
            synergy.Color);

        string heroText;
        var synergyBonus = synergy.GetComponent<SynergyBonusBase>();
        // At or above MaxStacks the tier line says max tier; otherwise it says how many more
        // heroes the next tier needs, using the singular word for exactly one.
        if (synergyBonus.MaxStacks <= amount)
        {
            heroText = " (" + Lean.Localization.LeanLocalization.GetTranslationText("max tier", "", null) + ")";
        }
        else
        {
            var amountForNextTier = synergyBonus.GetAmountForNextTier(amount);
            string hero = Lean.Localization.LeanLocalization.GetTranslationText("hero", "", null);
            string heroes = Lean.Localization.LeanLocalization.GetTranslationText("synergyHeroes", "", null);
            heroText = $"\n(+{amountForNextTier} {(amountForNextTier == 1 ? hero : heroes)} "
                     + Lean.Localization.LeanLocalization.GetTranslationText("for next tier", "", null) + ")";
        }

        var tier = synergyBonus.GetCurrentTier(amount);

        // Tier 0 or below shows the locked text instead of a tier number.
        string tierText = (tier <= 0
                               ? "(" + Lean.Localization.LeanLocalization.GetTranslationText("Tier Locked", "", null) + " <sprite=10>)"
                               : Lean.Localization.LeanLocalization.GetTranslationText("Tier", "", null) + " " + tier) + heroText;

        // A throwaway AttributeController carries the tier and the per-loop attribute values so
        // ParseAttributeValue can compute the numbers; tempGo is destroyed after both descriptions
        // are parsed.
        var tempGo = new GameObject("Temp Synergy GO");
        var attributeController = tempGo.AddComponent<AttributeController>();
        // Levels count from 0 while tiers start at 1, so tier 2 selects index 1 of slash lists; a
        // locked tier 0 gives level -1.
        attributeController.level = tier - 1;
        foreach (var attributesPerLoop in synergyBonus.attributesPerLoop)
        {
            // Each per-loop value is multiplied by the current loop, e.g. 5 per loop on loop 3
            // adds 15.
            attributeController.AddAttributeValue(attributesPerLoop.Key, attributesPerLoop.Value*MapGlobalInfo.currentLoop);
        }

        // Color tags are replaced only after the attribute values are inserted.
        string description = ColorManager.Instance.ReplaceColorTags(ParseAttributeValue(Lean.Localization.LeanLocalization.GetTranslationText("synergyDesc_" + synergy.Name, "", null),
                                                                    attributeController,
                                                                                         tier));

        string extendedDescription = ColorManager.Instance.ReplaceColorTags(ParseAttributeValue(Lean.Localization.LeanLocalization.GetTranslationText("synergyDescExt_" + synergy.Name, "", null),
                                                                                         attributeController,
                                                                                                    tier));
        Destroy(tempGo);

        string hint = Lean.Localization.LeanLocalization.GetTranslationText("holdShiftForMoreInfo", "", null);

        return new (string title, string description)[]
                   {
                       (title, title),
                       (tierText, tierText),
                       (description, extendedDescription),
                       (hint, Lean.Localization.LeanLocalization.GetTranslationText("synergyFlavor_" + synergy.Name, "", null))
                   };
    }

    /// <summary>
    /// Walks the text match by match, copying unmatched pieces unchanged and rewriting each match
    /// as colored text. A match is a parenthesized group, a number with optional decimals and a
    /// trailing 's', or everything from a line start to the last colon on that line. Example:
    /// 'Deals (10/20/30) damage' with tier 2 keeps the parentheses and colors 20 with color while
    /// 10 and 30 are faded.
    /// </summary>
    public string ColorizeByTier(string text, int tier, Color color, bool colorAnyway = true)
    {
        const RegexOptions options = RegexOptions.Multiline;
        int lastIndex = 0;
        string result = "";
        for (Match match = Regex.Match(text, @"\((.*?)\)|(\d+(\.\d+)?(s)?)|(^).*:", options);
             match.Success;
             match = match.NextMatch())
        {
            var substring = match.Value;
            result += text.Substring(lastIndex, match.Index - lastIndex);
            lastIndex = match.Index + match.Length;
            // The colon test comes first, so a parenthesized group containing ':' is treated as a
            // label too; '-' darkens the info color by 30% and takes priority over '*', which
            // darkens it by 60%.
            if (substring.Contains(":"))
            {
                Color newColor = colorInfo;
                if (substring.Contains("-"))
                {
                    newColor = ChangeIntensity(newColor, -0.3f);
                }
                else if (substring.Contains("*"))
                {
                    newColor = ChangeIntensity(newColor, -0.6f);
                }
                result += new ColoredText(
                    substring,
                    newColor);
            }
            else if (substring.Contains("/"))
            {
                string auxSubstring = match.Groups[1].Value;
                result += "(" + Highlight(auxSubstring, tier, color) + ")";
            }
            else if (colorAnyway)
            {
                if (substring.Contains("("))
                {
                    substring = match.Groups[1].Value;
                }

                result += (new ColoredText(substring, color));
                
            }else if (tier > 0)
            {
                if (substring.Contains("("))
                {
                    substring = match.Groups[1].Value;
                }
                result += (new ColoredText(substring, color));
            }
            else
            {
                if (substring.Contains("("))
                {
                    substring = match.Groups[1].Value;
                }

                result += new ColoredText(substring, colorFaded);
            }
        }

        // The text after the last match is copied unchanged.
        result += text.Substring(lastIndex, text.Length - lastIndex);
        return result;
    }

    /// <summary>
    /// Colors each slash-separated entry: all of them when number is -1, otherwise only entry
    /// number-1, with the rest faded. Tier 0, or a number past the end of the list, leaves every
    /// entry faded; the slashes themselves stay uncolored.
    /// </summary>
    string Highlight(string piece, int number, Color color)
    {
        var separated = piece.Split('/');
        var result = "";
        for(int i = 0; i < separated.Length; i++)
        {
            if(number == -1)
            {
                result += new ColoredText(separated[i], color);
            }
            else if(i == number-1)
            {
                result += new ColoredText(separated[i], color);
            }
            else
            {
                result += new ColoredText(separated[i], colorFaded);
            }

            if(i < separated.Length - 1)
            {
                result += "/";
            }
        }

        return result;
    }

    /// <summary>
    /// Scales r, g and b by 1 + percentage and keeps alpha; -0.3 leaves 70% of each channel.
    /// </summary>
    static Color ChangeIntensity(Color color, float percentage)
    {
        var newColor = color;
        newColor.r *= 1 + percentage;
        newColor.g *= 1 + percentage;
        newColor.b *= 1 + percentage;
        return newColor;
    }

    /// <summary>
    /// Applies the string overload to the title and to the description separately, with the same
    /// controller and level.
    /// </summary>
    public (string title, string description) ParseAttributeValue((string title, string description) texts,
        AttributeController attributeController, int currentLevel = 0)
    {
        return (ParseAttributeValue(texts.title, attributeController, currentLevel),
                   ParseAttributeValue(texts.description, attributeController, currentLevel));
    }

    /// <summary>
    /// Insert the computed values for level-based values like (10/100/500){stat-100/150/200}, where stat is the attribute to apply and 100/150/200 its per-level scaling in percent
    /// </summary>
    public string ParseAttributeValue(string text, AttributeController attributeController, int currentLevel = 0)
    {
        // Null text returns null instead of throwing.
        if (text == null)
            return null;

        const RegexOptions options = RegexOptions.Multiline;
        int lastIndex = 0;

        string result = "";
        bool showPercentage = true;
        // Carriage returns are stripped from the whole text, so they also disappear from the
        // unmatched parts of the output.
        text = text.Replace("\r", "");
        // A match is a (values) group followed by one or more {stat} groups, a lone {stat}, or a
        // lone (values). Each match is replaced by resultPiece and the rest is copied.
        for (Match match = Regex.Match(text, @"\([^(]+\)({[^{]+})+|{[^{]+}|\([^(]+\)", options);
             match.Success;
             match = match.NextMatch())
        {
            string resultPiece = "";

            string value = match.Value;
            result += text.Substring(lastIndex, match.Index - lastIndex);
            lastIndex = match.Index + match.Length;

            // bonusFlat and bonusMult sum the flat and percent bonuses of all stats in the match;
            // bonusTotal collects the percent bonuses of stats that have no flat part.
            float bonusFlat = 0f;
            float bonusMult = 0f;
            float bonusTotal = 0f;
            var percentageIcons = "";

            Color finalColor = Color.white;

            bool hasCDR = false;
            // isPercentage is true only while the first {stat} group is handled, which limits the
            // leading space and the cdr check to that group.
            bool isPercentage = true;
            List<string> attributesPerLevel = new List<string>();
            if (value.Contains("{"))
            {
                for (Match scaleMatch = Regex.Match(value, @"{([^{]+)}", options);
                     scaleMatch.Success;
                     scaleMatch = scaleMatch.NextMatch())
                {
                    float flat = 0f;
                    float mult = 0f;
                    string scaleMatchValue = scaleMatch.Groups[1].Value;
                    // A '-' splits 'stat-100/150/200' into the stat name and its per-level scales
                    // in percent; without it the scale is 100 and there are no choices to show.
                    var fractionSplit = scaleMatchValue.Split("-");
                    var themeScale = 100f;

                    var themeScaleChoices = new List<float>();
                    if (fractionSplit.Count() > 1)
                    {
                        scaleMatchValue = fractionSplit[0];
                        themeScaleChoices.AddRange(fractionSplit[1].Split("/").Select(x => float.Parse(x, NumberStyles.Float, CultureInfo.InvariantCulture)));
                        // With a controller, the scale at its GetLevel() is used, clamped into the
                        // list by SafeIndex; without one, the first choice is used.
                        themeScale = attributeController ? themeScaleChoices.SafeIndex(attributeController.GetLevel()) : themeScaleChoices[0];
                    }

                    if (attributeController)
                    {
                        // 'haste' reads the cdr attribute; the flat part is scaled by the theme
                        // scale while the percent part is not.
                        AttributeValue bonus = attributeController.GetAttribute(scaleMatchValue == "haste" ? "cdr" : scaleMatchValue);
                        flat += bonus.Flat * (themeScale / 100f);
                        mult += bonus.Mult;

                        // Before the controller is initialized, its starting values are added on
                        // top, looked up by the unmapped stat name.
                        if (!attributeController.Initialized)
                        {
                            var item = attributeController.GetStartingKeyValues().Where(x => x.Key == scaleMatchValue).FirstOrDefault();
                            if (item is { })
                            {
                                flat += item.Value.Flat * (themeScale / 100f);
                                mult += item.Value.Mult;
                            }
                        }
                    }

                    // The first stat whose key color is not white sets the color of every number
                    // in the match.
                    if (finalColor == Color.white)
                    {
                        finalColor = ColorManager.Instance.GetKeyColor(scaleMatchValue);
                    }

                    var percentageIcon = TooltipManager.Instance.GetStatIcon(scaleMatchValue);
                    // A stat with an icon gets the bare icon when its group has no scale list.
                    // Otherwise it gets a '(+100/150/200%' suffix, with the current level's scale
                    // in the stat color and the others faded, followed by the icon and ')'.
                    if (percentageIcon != "")
                    {
                        if (!showPercentage || themeScaleChoices.IsEmpty())
                        {
                            percentageIcons += percentageIcon;
                        }
                        else
                        {
                            if (isPercentage)
                                percentageIcons += " ";
                            var color = ColorManager.Instance.GetKeyColor(scaleMatchValue);
                            percentageIcons += new ColoredText("(+", color);
                            // The highlighted scale follows attributeController.level when there
                            // is a controller, else currentLevel.
                            int actualLevel = currentLevel;
                            if (attributeController)
                            {
                                actualLevel = attributeController.level;
                            }

                            if (themeScaleChoices.IsEmpty())
                            {
                                themeScaleChoices.Add(100);
                            }
                            for (int j = 0;j < themeScaleChoices.Count;j++)
                            {
                                var listSelectionText = Mathf.Floor(themeScaleChoices[j]).ToString();
                                percentageIcons += new ColoredText(listSelectionText,
                                                                   themeScaleChoices.Count == 1 || j == actualLevel
                                                                       ? color
                                                                       : colorFaded);
                                if (j < themeScaleChoices.Count - 1)
                                {
                                    percentageIcons += new ColoredText("/", color);
                                }
                            }

                            percentageIcons += new ColoredText("%", color);

                            percentageIcons += percentageIcon;
                            percentageIcons += new ColoredText(")", color);
                        }
                    }
                    else if(isPercentage)
                        percentageIcons += " ";
                        // hasCDR is set only when the first group's stat name is literally 'cdr';
                        // this check runs whether or not the stat has an icon.
                        if(isPercentage && scaleMatchValue == "cdr")
                        {
                            hasCDR = true;
                        }

                    isPercentage = false;
                    
                    // A pure percent bonus, with no flat part, moves into bonusTotal scaled by the
                    // theme scale. Example: Mult 20 at scale 150 adds 30 to bonusTotal.
                    if(flat == 0 && mult > 0)
                    {
                        bonusTotal += mult * (themeScale / 100f);
                        mult = 0;
                    }

                    bonusFlat += flat;
                    bonusMult += mult;

                    // The collected stat names are later passed to CalculateCooldown.
                    attributesPerLevel.Add(scaleMatchValue);
                }
            }
            
            if (value.Contains("("))
            {
                for (Match scaleMatch = Regex.Match(value, @"\(([^(]+)\)", options);
                     scaleMatch.Success;
                     scaleMatch = scaleMatch.NextMatch())
                {
                    string scaleMatchValue = scaleMatch.Groups[1].Value;
                    int actualLevel = currentLevel;
                    bool isMultipleValues = false;
                    bool doPercentage = false;
                    List<string> separatedValues = new List<string>();
                    // A '%' anywhere in the group marks the values as percentages, and a '%' is
                    // appended after them.
                    if (scaleMatchValue.Contains('%'))
                    {
                        doPercentage = true;
                        scaleMatchValue = scaleMatchValue.Replace("%", "");
                    }

                    // Slash lists are shown in parentheses, with the entry at the current level in
                    // the stat color and the rest faded.
                    if (scaleMatchValue.Contains('/'))
                    {
                        if (attributeController)
                        {
                            actualLevel = attributeController.level;
                        }

                        separatedValues.AddRange(scaleMatchValue.Split('/'));
                        if (showPercentage)
                        {
                            isMultipleValues = true;
                        }
                    }
                    else
                    {
                        separatedValues.Add(scaleMatchValue);
                    }

                    if (isMultipleValues)
                    {
                        resultPiece += "(";
                    }

                    for (var i = 0; i < separatedValues.Count; i++)
                    {
                        if (!showPercentage && i != actualLevel)
                        {
                            continue;
                        }

                        // Entries that do not parse as invariant-culture floats are left out,
                        // together with the slash after them.
                        if (float.TryParse(separatedValues[i], NumberStyles.Float, CultureInfo.InvariantCulture,
                                out var parsedValue))
                        {
                            float num;
                            // Cooldowns go through CalculateCooldown. Percentages with no flat
                            // bonus add the percent bonuses as points. Everything else adds the
                            // flat bonus raised by bonusMult, then multiplies by bonusTotal.
                            // Example: value 10 with bonusFlat 4, bonusMult 50 and bonusTotal 0
                            // gives 10 + 4 × 1.5 = 16; 10% with only bonusTotal 30 gives 40%.
                            if (hasCDR && attributeController)
                            {
                                num = attributeController.CalculateCooldown(new AttributeValue(parsedValue, 0), attributesPerLevel);
                            }
                            else if (doPercentage && bonusFlat == 0)
                            {
                                num = parsedValue + bonusMult + bonusTotal;
                            }
                            else
                            {
                                num = (parsedValue + bonusFlat * ((100f + bonusMult)/100f ))*((100f + bonusTotal) / 100f);
                            }

                            // Rounds down to two decimals, e.g. 12.349 becomes 12.34.
                            num = Mathf.Floor(num * 100f) / 100f;
                            resultPiece += new ColoredText(num.ToString(),
                                                                  separatedValues.Count == 1 || i == actualLevel
                                                                      ? finalColor
                                                                      : colorFaded);
                            if (isMultipleValues && i < separatedValues.Count - 1)
                            {
                                resultPiece += "/";
                            }
                        }
                    }

                    if (isMultipleValues)
                    {
                        resultPiece += ")";
                    }

                    if (doPercentage)
                    {
                        // The color of the '%' depends on the currentLevel argument, not on the
                        // controller's level.
                        resultPiece += new ColoredText("%",
                                                             currentLevel >= 0 ? finalColor : colorFaded);
                    }
                }
            }

            // The stat icon suffixes always come after the numbers of their match.
            resultPiece += percentageIcons;
            result += resultPiece;
        }

        result += text.Substring(lastIndex, text.Length - lastIndex);
        return result;
    }
}
