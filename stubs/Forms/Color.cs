// 替身：Xamarin.Forms 的颜色，只保存 RGBA 值。
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    public struct Color
    {
        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public Color(double r, double g, double b, double a = 1)
        {
            R = r; G = g; B = b; A = a;
        }

        public static Color FromHex(string hex)
        {
            hex = hex.TrimStart('#');
            if (hex.Length == 8)
                hex = hex.Substring(2) + hex.Substring(0, 2);
            Func<int, double> part = i => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber) / 255.0;
            return new Color(part(0), part(2), part(4), hex.Length == 8 ? part(6) : 1);
        }

        public static Color FromRgb(int r, int g, int b) => new Color(r / 255.0, g / 255.0, b / 255.0);

        public static readonly Color Default = new Color(-1, -1, -1, -1);
        public static readonly Color Transparent = new Color(1, 1, 1, 0);
        public static readonly Color White = new Color(1, 1, 1);
        public static readonly Color Black = new Color(0, 0, 0);
    }
}
