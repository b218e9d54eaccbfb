/*
 * Immutable colour value of four byte channels. Equality, hashing and both operators all compare
 * those four bytes through Equals(Color), so two colours are equal exactly when every channel
 * matches.
 */
using System;

namespace Solribex.Mathematics.Model.Drawing
{
    /// <summary>
    /// Colour given by its alpha, red, green and blue channels (0 to 255).
    /// </summary>
    public readonly struct Color : IEquatable<Color>
    {
        public Color(int alpha, int red, int green, int blue)
        {
            // Each int is cast to a byte. In an unchecked context this keeps only the low eight
            // bits, so 256 becomes 0 and -1 becomes 255.
            Alpha = (byte)alpha;
            Red = (byte)red;
            Green = (byte)green;
            Blue = (byte)blue;
        }

        public byte Alpha { get; }

        public byte Red { get; }

        public byte Green { get; }

        public byte Blue { get; }

        public bool Equals(Color other) => Alpha == other.Alpha && Red == other.Red && Green == other.Green && Blue == other.Blue;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(Alpha, Red, Green, Blue);

        public static bool operator ==(Color a, Color b) => a.Equals(b);

        public static bool operator !=(Color a, Color b) => !a.Equals(b);

        /// <summary>
        /// Prints the colour as #AARRGGBB, for example Colors.Chocolate gives #FFD2691E.
        /// </summary>
        public override string ToString() => $"#{Alpha:X2}{Red:X2}{Green:X2}{Blue:X2}";
    }
}
