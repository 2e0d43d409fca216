// Stand-in for UnityEngine.ColorUtility (Unity engine maths), HTML colour strings as Unity reads and writes them.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        private static readonly Dictionary<string, string> namedColors = new Dictionary<string, string>
        {
            { "red", "ff0000ff" }, { "cyan", "00ffffff" }, { "blue", "0000ffff" }, { "darkblue", "0000a0ff" },
            { "lightblue", "add8e6ff" }, { "purple", "800080ff" }, { "yellow", "ffff00ff" }, { "lime", "00ff00ff" },
            { "fuchsia", "ff00ffff" }, { "white", "ffffffff" }, { "silver", "c0c0c0ff" }, { "grey", "808080ff" },
            { "black", "000000ff" }, { "orange", "ffa500ff" }, { "brown", "a52a2aff" }, { "maroon", "800000ff" },
            { "green", "008000ff" }, { "olive", "808000ff" }, { "navy", "000080ff" }, { "teal", "008080ff" },
            { "aqua", "00ffffff" }, { "magenta", "ff00ffff" },
        };

        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default;
            if (string.IsNullOrEmpty(htmlString))
                return false;
            string hex;
            if (htmlString[0] == '#')
            {
                hex = htmlString.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                {
                    string doubled = "";
                    foreach (char c in hex)
                        doubled += new string(c, 2);
                    hex = doubled;
                }
                if (hex.Length == 6)
                    hex += "ff";
                if (hex.Length != 8)
                    return false;
            }
            else if (!namedColors.TryGetValue(htmlString.ToLowerInvariant(), out hex))
            {
                return false;
            }
            if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint rgba))
                return false;
            color = new Color((rgba >> 24) / 255f, ((rgba >> 16) & 0xff) / 255f, ((rgba >> 8) & 0xff) / 255f, (rgba & 0xff) / 255f);
            return true;
        }

        public static string ToHtmlStringRGB(Color color)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}", ToByte(color.r), ToByte(color.g), ToByte(color.b));
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", ToByte(color.r), ToByte(color.g), ToByte(color.b), ToByte(color.a));
        }

        private static byte ToByte(float channel) => (byte)Mathf.Clamp(Mathf.RoundToInt(channel * byte.MaxValue), 0, byte.MaxValue);
    }
}
