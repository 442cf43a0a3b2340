// Stand-in for UnityEngine's ColorUtility (Unity is not available here).
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        /// <summary>"RRGGBB", upper-case hex, no '#'.</summary>
        public static string ToHtmlStringRGB(Color c) =>
            Byte(c.r).ToString("X2") + Byte(c.g).ToString("X2") + Byte(c.b).ToString("X2");

        /// <summary>Reads #RRGGBB, #RRGGBBAA, #RGB, #RGBA (the '#' may be left out).</summary>
        public static bool TryParseHtmlString(string s, out Color color)
        {
            color = new Color(0f, 0f, 0f, 1f);
            if (string.IsNullOrEmpty(s)) return false;
            // Unlike Unity, which reads text without a leading '#' as a colour name such as "red",
            // this stub reads it as hex and knows no names.
            string h = s[0] == '#' ? s.Substring(1) : s;
            if (h.Length == 3 || h.Length == 4)
            {
                var wide = new System.Text.StringBuilder();
                foreach (char ch in h) wide.Append(ch).Append(ch);
                h = wide.ToString();
            }
            if (h.Length != 6 && h.Length != 8) return false;
            if (!uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
            if (h.Length == 6) v = (v << 8) | 0xFF;
            color = new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f,
                              ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }

        private static int Byte(float f) => (int)System.MathF.Round(Mathf.Clamp01(f) * 255f);
    }
}
