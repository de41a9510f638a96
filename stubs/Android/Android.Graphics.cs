// Stand-in for Mono.Android's Android.Graphics.Color: a colour parsed from its "#rrggbb" or
// "#aarrggbb" text.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public readonly struct Color
    {
        public Color(int argb)
        {
            ToArgb = argb;
        }

        public int ToArgb { get; }

        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            if (hex.Length != 6 && hex.Length != 8)
                throw new ArgumentException("Unknown color", nameof(colorString));
            var value = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new Color((int)(hex.Length == 6 ? value | 0xff000000 : value));
        }
    }
}
