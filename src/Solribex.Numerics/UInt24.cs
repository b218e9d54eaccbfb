/*
 * Holds a 24-bit value in a uint, checked once when built; equality, hashing and text all use that
 * stored number.
 */
using System;

namespace Solribex.Numerics
{
    /// <summary>
    /// Unsigned 24-bit integer (0 to 16 777 215).
    /// </summary>
    public readonly struct UInt24 : IEquatable<UInt24>
    {
        const int MaxValue = 0xFFFFFF;

        readonly uint value;

        public UInt24(int value)
        {
            // Values outside 0 to 0xFFFFFF throw, so the cast to uint here and the cast back to
            // int in GetHashCode keep the value.
            if (value < 0 || value > MaxValue)
                throw new ArgumentOutOfRangeException(nameof(value));
            this.value = (uint)value;
        }

        public bool Equals(UInt24 other) => value == other.value;

        public override bool Equals(object obj) => obj is UInt24 other && Equals(other);

        public override int GetHashCode() => (int)value;

        public override string ToString() => value.ToString();
    }
}
