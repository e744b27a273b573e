// Stand-in for UWP's Windows.Foundation and Windows.UI: the plain value types the project uses.
using System;
using System.Globalization;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public struct Size
    {
        public double Width { get; set; }

        public double Height { get; set; }
    }
}

namespace Windows.UI
{
    public struct Color
    {
        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        /// <summary>
        /// A XAML colour: "#AARRGGBB", "#RRGGBB" or the name of one of the Colors.
        /// </summary>
        internal static Color Parse(string text)
        {
            if (!text.StartsWith("#"))
                return (Color)typeof(Colors).GetProperty(text).GetValue(null);
            var value = uint.Parse(text.Substring(1), NumberStyles.HexNumber);
            return FromArgb(text.Length == 9 ? (byte)(value >> 24) : (byte)255, (byte)(value >> 16), (byte)(value >> 8), (byte)value);
        }
    }

    /// <summary>
    /// Only Black and White exist here, so Color.Parse finds no other colour name, unlike UWP's
    /// Colors, which has many.
    /// </summary>
    public static class Colors
    {
        public static Color Black { get; } = Color.FromArgb(255, 0, 0, 0);

        public static Color White { get; } = Color.FromArgb(255, 255, 255, 255);
    }
}
