// 替身：Xamarin.Forms 的基本值类型与枚举，只保存取值，不参与布局。
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    /// <summary>
    /// Value types and enums holding plain values, with small helpers such as Color.FromHex and
    /// Clamp.
    /// </summary>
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
            // Only six or eight hex digits work here. Eight are read as alpha first, so "80FF0000"
            // becomes "FF000080", giving R 1, G 0, B 0 and A 128/255 ≈ 0.50. Xamarin.Forms also
            // takes three or four digits and returns Color.Default for bad input, where this stub
            // can throw.
            hex = hex.TrimStart('#');
            if (hex.Length == 8)
                hex = hex.Substring(2) + hex.Substring(0, 2);
            Func<int, double> part = i => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber) / 255.0;
            return new Color(part(0), part(2), part(4), hex.Length == 8 ? part(6) : 1);
        }


        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override bool Equals(object obj) => obj is Color c && c.R == R && c.G == G && c.B == B && c.A == A;
        public override int GetHashCode() => (R, G, B, A).GetHashCode();

        public static readonly Color Default = new Color(-1, -1, -1, -1);
        public static readonly Color Transparent = new Color(1, 1, 1, 0);
        public static readonly Color White = new Color(1, 1, 1);
        public static readonly Color Black = new Color(0, 0, 0);
        public static readonly Color Gray = FromHex("808080");
        public static readonly Color DarkGray = FromHex("A9A9A9");
        public static readonly Color LightGray = FromHex("D3D3D3");
        public static readonly Color Silver = FromHex("C0C0C0");
        public static readonly Color Red = FromHex("FF0000");
        public static readonly Color Green = FromHex("008000");
        public static readonly Color Blue = FromHex("0000FF");
        public static readonly Color Orange = FromHex("FFA500");
        public static readonly Color Yellow = FromHex("FFFF00");
    }

    public struct Thickness
    {
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double horizontal, double vertical) : this(horizontal, vertical, horizontal, vertical) { }
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public static implicit operator Thickness(double uniform) => new Thickness(uniform);
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct LayoutOptions
    {
        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }

        public LayoutOptions(LayoutAlignment alignment, bool expands)
        {
            Alignment = alignment; Expands = expands;
        }

        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public double Value { get; }
        public GridUnitType GridUnitType { get; }

        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type)
        {
            Value = value; GridUnitType = type;
        }

        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);
        public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);

        public static implicit operator GridLength(double value) => new GridLength(value);
    }

    public struct Point
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Point(double x, double y)
        {
            X = x; Y = y;
        }
    }

    public enum StackOrientation { Vertical, Horizontal }
    public enum ScrollOrientation { Vertical, Horizontal, Both }
    public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum SeparatorVisibility { Default, None }
    public enum GestureStatus { Started, Running, Completed, Canceled }
    public enum TargetPlatform { Other, iOS, Android, WinPhone, Windows }

    public class Keyboard
    {
        public static readonly Keyboard Default = new Keyboard();
        public static readonly Keyboard Numeric = new Keyboard();
    }
}

namespace Xamarin.Forms.Internals
{
    public static class NumericExtensions
    {
        public static double Clamp(this double self, double min, double max) => Math.Min(max, Math.Max(min, self));
    }
}
