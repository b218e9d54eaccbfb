/*
 * Value type for an angle in degrees. Its arithmetic, remainder, comparison and equality all act
 * directly on the stored double, and it offers an internal conversion to radians (180 becomes π).
 */
using System;

namespace Solribex.Mathematics.Model.Dimensions.PlaneAngle
{
    /// <summary>
    /// Plane angle in degrees of arc.
    /// </summary>
    public readonly struct ArcDegree : IEquatable<ArcDegree>, IComparable<ArcDegree>
    {
        public static readonly ArcDegree Zero = new ArcDegree(0);

        public ArcDegree(double value)
        {
            Value = value;
        }

        public double Value { get; }

        #region Operators
        public static ArcDegree operator +(ArcDegree a, ArcDegree b) => new ArcDegree(a.Value + b.Value);

        public static ArcDegree operator -(ArcDegree a, ArcDegree b) => new ArcDegree(a.Value - b.Value);

        /// <summary>
        /// This is the C# remainder, whose sign follows the left operand: 370 % 360 gives 10, but
        /// -30 % 360 stays -30, so negative angles are not brought into 0..360.
        /// </summary>
        public static ArcDegree operator %(ArcDegree a, double b) => new ArcDegree(a.Value % b);

        /// <summary>
        /// Plain double comparison, so NaN is unequal to itself here, while Equals below treats two
        /// NaN values as equal.
        /// </summary>
        public static bool operator ==(ArcDegree a, ArcDegree b) => a.Value == b.Value;

        public static bool operator !=(ArcDegree a, ArcDegree b) => a.Value != b.Value;

        public static bool operator <(ArcDegree a, ArcDegree b) => a.Value < b.Value;

        public static bool operator >(ArcDegree a, ArcDegree b) => a.Value > b.Value;
        #endregion Operators

        /// <summary>
        /// The angle in radians.
        /// </summary>
        internal double Radians => Value * Math.PI / 180;

        /// <summary>
        /// double.CompareTo puts NaN before every other value, so sorting stays consistent even
        /// though &lt; and &gt; return false for NaN.
        /// </summary>
        public int CompareTo(ArcDegree other) => Value.CompareTo(other.Value);

        public bool Equals(ArcDegree other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is ArcDegree other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => $"{Value}°";
    }
}
