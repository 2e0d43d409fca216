/*
 * Start gives attController a dmg and a heal attribute, then formats a sample description and
 * prints each result. Each regex match sums the attributes named in braces, gathers their stat
 * icons and picks a key color. The numbers in parentheses are then parsed, adjusted by that sum
 * and joined, with the value at attController.level colored.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;


public class RegexTest : MonoBehaviour
{
    [SerializeField] AttributeController attController;

    void Start()
    {
        attController.AddAttributeValue("dmg", new AttributeValue(5, 0));
        attController.AddAttributeValue("heal", new AttributeValue(0, 0.5f));
       
        string summonDescription = "Health: (20/23/26)\n" +
                                               "\n" +
                                               "Cloak and Dagger:\n" +
                                               "Slashes an enemy. If the rogue was out \n" +
                                               "of combat, deals extra damage.\n" +
                                               "-Damage: (2/2.5/3%)"+ "{heal}" +"\n"+ 
                                               "-Extra damage: (10/12.5/15)x\n" +
                                               "-Out of combat timer: 3 seconds\n" +
                                               "-Cooldown: (0/0.5/1)"+ "{dmg}" +"{heal}" + "\n" +
                                               "-Range: Melee";

        // The .* parts are greedy but stop at line ends. So "(0/0.5/1){dmg}{heal}" is one match,
        // "(2/2.5/3%){heal}" is another, and "(20/23/26)" and "(10/12.5/15)" match by parentheses
        // alone.
        var matches = Regex.Matches(summonDescription, @"\(.*\){.*}|{.*}|\(.*\)", RegexOptions.IgnoreCase);
        foreach (Match match in matches)
        {
            string text = "";
            string addictives = match.Value;

            AttributeValue sumString = new AttributeValue();
            string iconString = "";
            Color keyColor = Color.white;
            
            if (addictives.Contains("{"))
            {
                // [^{]+ stops at the next brace, so "{dmg}{heal}" yields dmg and heal separately.
                var matches2 = Regex.Matches(addictives, @"{([^{]+)}", RegexOptions.IgnoreCase); // get values within curly brackets
                foreach (Match match2 in matches2)
                {
                    var key = match2.Groups[1].Value;
                    sumString += attController.GetAttribute(key);
                    iconString += TooltipManager.Instance.GetStatIcon(key);
                    // Keeps the first non-white color among the keys.
                    if(keyColor == Color.white)
                        keyColor = ColorManager.Instance.GetKeyColor(key);
                }
            }

            if (addictives.Contains("("))
            {
                var matches2 = Regex.Matches(addictives, @"\(([^(]+)\)", RegexOptions.IgnoreCase); // get values within parenthesis
                foreach (Match match2 in matches2)
                {

                    string expression = match2.Groups[1].Value;
                    int attLevel = 0;
                    bool getMaxLvl = false;
                    bool percent = false;

                    var values = new List<string>();
                    // A '%' anywhere marks the group as a percentage and is removed, so "2/2.5/3%"
                    // becomes "2/2.5/3".
                    if (expression.Contains('%'))
                    {
                        percent = true;
                        expression = expression.Replace("%", "");
                    }
                    // Without '/', attLevel stays 0, so the single value is always colored and no
                    // separator is added.
                    if (expression.Contains('/'))
                    {
                        attLevel = attController.level;
                        values.AddRange(expression.Split('/'));
                        getMaxLvl = true;
                    }
                    else
                    {
                        values.Add(expression);
                    }

                    for (int i = 0; i < values.Count; i++)
                    {
                        // Invariant culture makes "2.5" parse the same in every locale; text that
                        // is not a number throws FormatException.
                        float value = float.Parse(values[i], CultureInfo.InvariantCulture);
                        float outvalue;

                        // Percentages add the summed multiplier straight to the value; other
                        // values go through AttributeValue addition and take its Value.
                        if (percent) outvalue = value + sumString.Mult;
                        else outvalue = (new AttributeValue(value, 0) + sumString).Value;
                        // Only index attLevel is colored; with level 1, "20/23/26" colors 23, and
                        // a level past the last index colors nothing.
                        text += i == attLevel ? (string)new ColoredText(outvalue.ToString(),keyColor) : outvalue.ToString();
                        if (getMaxLvl && i < values.Count - 1) text += "/";
                    }
                    // The percent sign and then the icons are appended once per parenthesised
                    // group, after all its values.
                    if (percent) text += (string)new ColoredText("%", keyColor);
                    text += iconString;
                }
            }
            print(text);
        }
    }

    void Update()
    {
        
    }
}
