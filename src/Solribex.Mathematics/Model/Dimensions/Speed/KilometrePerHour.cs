/*
 * Value type for a speed in km/h that offers only construction, Zero and equality. Equality goes
 * through double.Equals, so two NaN speeds count as equal.
 */
using System;

namespace Solribex.Mathematics.Model.Dimensions.Speed
{
    /// <summary>
    /// Speed in kilometres per hour.
    /// </summary>
    public readonly struct KilometrePerHour : IEquatable<KilometrePerHour>
    {
        public static readonly KilometrePerHour Zero = new KilometrePerHour(0);

        public KilometrePerHour(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public bool Equals(KilometrePerHour other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is KilometrePerHour other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        /// <summary>
        /// The number is formatted with the current culture, so the decimal separator can differ,
        /// e.g. "12.5 km/h" or "12,5 km/h".
        /// </summary>
        public override string ToString() => $"{Value} km/h";
    }
}
