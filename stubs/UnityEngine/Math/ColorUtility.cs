// Stand-in for part of Unity's engine: ColorUtility's HTML colour parsing, written from the
// project's callers (theme and line colours kept as "#RRGGBBAA" strings).
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        // Accepts "#RGB", "#RRGGBB" and "#RRGGBBAA" (hex digits in either case); a missing alpha is
        // opaque, and "#RGB" doubles each digit. Anything else gives false and a clear colour.
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 0f);
            if (htmlString == null || htmlString.Length < 1 || htmlString[0] != '#')
            {
                return false;
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3)
            {
                hex = new string(new char[] { hex[0], hex[0], hex[1], hex[1], hex[2], hex[2] });
            }
            if (hex.Length == 6)
            {
                hex += "FF";
            }
            if (hex.Length != 8)
            {
                return false;
            }
            uint rgba;
            if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out rgba))
            {
                return false;
            }
            color = new Color32((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
            return true;
        }
    }
}
