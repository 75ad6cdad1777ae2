// Plain stand-in for Xamarin.Mac's CoreGraphics and its native float (the macOS host is not
// rebuilt): geometry values that views keep; nothing is drawn.
using System;
using System.Drawing;
using CoreGraphics;

#pragma warning disable CS8981 // the platform's own lower-case type name
namespace System
{
    /// <summary>The platform's native float: a double here.</summary>
    public readonly struct nfloat : IComparable<nfloat>, IEquatable<nfloat>
    {
        /// <summary>
        /// Always a double here, whereas Xamarin.Mac's nfloat is a float on 32-bit builds.
        /// </summary>
        readonly double value;

        public nfloat(double value)
        {
            this.value = value;
        }

        public static implicit operator nfloat(float value) => new nfloat(value);
        public static implicit operator nfloat(int value) => new nfloat(value);
        public static explicit operator nfloat(double value) => new nfloat(value);
        public static implicit operator double(nfloat value) => value.value;
        public static explicit operator float(nfloat value) => (float)value.value;
        public static explicit operator int(nfloat value) => (int)value.value;

        public static nfloat operator +(nfloat a, nfloat b) => new nfloat(a.value + b.value);
        public static nfloat operator -(nfloat a, nfloat b) => new nfloat(a.value - b.value);
        public static nfloat operator -(nfloat a) => new nfloat(-a.value);
        public static nfloat operator *(nfloat a, nfloat b) => new nfloat(a.value * b.value);
        public static nfloat operator /(nfloat a, nfloat b) => new nfloat(a.value / b.value);
        public static bool operator <(nfloat a, nfloat b) => a.value < b.value;
        public static bool operator >(nfloat a, nfloat b) => a.value > b.value;
        public static bool operator <=(nfloat a, nfloat b) => a.value <= b.value;
        public static bool operator >=(nfloat a, nfloat b) => a.value >= b.value;
        public static bool operator ==(nfloat a, nfloat b) => a.value == b.value;
        public static bool operator !=(nfloat a, nfloat b) => a.value != b.value;

        public int CompareTo(nfloat other) => value.CompareTo(other.value);
        public bool Equals(nfloat other) => value == other.value;
        public override bool Equals(object obj) => obj is nfloat other && Equals(other);
        public override int GetHashCode() => value.GetHashCode();
        /// <summary>
        /// Uses the invariant culture, so 1.5 prints as "1.5" even where the current culture writes
        /// decimals with a comma, unlike Xamarin.Mac's nfloat, which formats with the current
        /// culture.
        /// </summary>
        public override string ToString() => value.ToString(Globalization.CultureInfo.InvariantCulture);
    }
}

namespace CoreGraphics
{
    public struct CGPoint
    {
        public CGPoint(nfloat x, nfloat y)
        {
            X = x;
            Y = y;
        }

        public nfloat X { get; set; }
        public nfloat Y { get; set; }
    }

    public struct CGSize
    {
        public CGSize(nfloat width, nfloat height)
        {
            Width = width;
            Height = height;
        }

        public nfloat Width { get; set; }
        public nfloat Height { get; set; }
    }

    public struct CGRect
    {
        public CGRect(nfloat x, nfloat y, nfloat width, nfloat height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public nfloat X { get; set; }
        public nfloat Y { get; set; }
        public nfloat Width { get; set; }
        public nfloat Height { get; set; }
        public CGSize Size => new CGSize(Width, Height);

        public static CGRect Empty => new CGRect();

        public static implicit operator CGRect(RectangleF rect) => new CGRect(rect.X, rect.Y, rect.Width, rect.Height);

        public override string ToString() => $"{X},{Y} {Width}x{Height}";
    }

    /// <summary>A colour as its components (red, green, blue, alpha), or by a name where it came from one.</summary>
    public class CGColor
    {
        public CGColor(nfloat red, nfloat green, nfloat blue, nfloat alpha)
        {
            Components = new[] { red, green, blue, alpha };
        }

        public CGColor(nfloat red, nfloat green, nfloat blue) : this(red, green, blue, 1)
        {
        }

        public nfloat[] Components { get; }

        public string Name { get; set; }
    }
}
