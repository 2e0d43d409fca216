/*
 * Wraps text in a rich-text color tag, and converts implicitly to string so it can be passed
 * wherever a string is expected.
 */
using UnityEngine;

public class ColoredText
{
    private readonly string text;
    private readonly Color color;

    public ColoredText(string text, Color color)
    {
        this.text = text;
        this.color = color;
    }

    public static implicit operator string(ColoredText cText) => cText.ToString();

    public override string ToString()
    {
        // The hex digits come from Utility.Helper.ToHexString; the text is inserted unescaped
        // between the tags.
        string param = "<color=#" + Utility.Helper.ToHexString(color) + ">" + text + "</color>";
        return param;
    }
}
