/*
 * Wraps a length in metres as a double; its arithmetic, ordering and equality all act on Value.
 */
using System;

namespace Solribex.Mathematics.Model.Dimensions.Length
{
    /// <summary>
    /// Length in metres.
    /// </summary>
    public readonly struct Metre : IEquatable<Metre>, IComparable<Metre>
    {
        public static readonly Metre Zero = new Metre(0);

        public Metre(double value)
        {
            Value = value;
        }

        public double Value { get; }

        #region Operators
        public static Metre operator +(Metre a, Metre b) => new Metre(a.Value + b.Value);

        public static Metre operator -(Metre a) => new Metre(-a.Value);

        /// <summary>
        /// Plain double division, so dividing by zero does not throw; for example, 3 m / 0 gives a
        /// Value of +∞, and 0 m / 0 gives NaN.
        /// </summary>
        public static Metre operator /(Metre a, double b) => new Metre(a.Value / b);

        /// <summary>
        /// Uses double ==, so a NaN Value is never == to itself, while Equals below uses
        /// double.Equals, which treats two NaN values as equal.
        /// </summary>
        public static bool operator ==(Metre a, Metre b) => a.Value == b.Value;

        public static bool operator !=(Metre a, Metre b) => a.Value != b.Value;

        public static bool operator <(Metre a, Metre b) => a.Value < b.Value;

        public static bool operator >(Metre a, Metre b) => a.Value > b.Value;

        public static bool operator <=(Metre a, Metre b) => a.Value <= b.Value;

        public static bool operator >=(Metre a, Metre b) => a.Value >= b.Value;
        #endregion Operators

        public int CompareTo(Metre other) => Value.CompareTo(other.Value);

        public bool Equals(Metre other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is Metre other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        /// <summary>
        /// The interpolation formats Value with the current culture, so the decimal separator may
        /// be a comma.
        /// </summary>
        public override string ToString() => $"{Value} m";
    }
}
