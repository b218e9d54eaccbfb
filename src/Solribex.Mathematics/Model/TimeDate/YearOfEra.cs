/*
 * Wraps a common-era year number. The constructor is private, so FromAnnoDomini is the only way to
 * build a checked value; equality and hashing use the number itself.
 */
using System;

namespace Solribex.Mathematics.Model.TimeDate
{
    /// <summary>
    /// Calendar year of the common era.
    /// </summary>
    public readonly struct YearOfEra : IEquatable<YearOfEra>
    {
        YearOfEra(int annoDomini)
        {
            AnnoDomini = annoDomini;
        }

        public int AnnoDomini { get; }

        public static YearOfEra FromAnnoDomini(int year)
        {
            // Zero and negative years throw; no upper bound is checked.
            if (year < 1)
                throw new ArgumentOutOfRangeException(nameof(year));
            return new YearOfEra(year);
        }

        public bool Equals(YearOfEra other) => AnnoDomini == other.AnnoDomini;

        public override bool Equals(object obj) => obj is YearOfEra other && Equals(other);

        public override int GetHashCode() => AnnoDomini;

        public override string ToString() => $"{AnnoDomini} AD";
    }
}
