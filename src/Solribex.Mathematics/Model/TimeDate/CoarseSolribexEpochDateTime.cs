using System;

namespace Solribex.Mathematics.Model.TimeDate
{
    /// <summary>
    /// Instant counted in whole seconds since the Solribex epoch (2000-01-01 00:00 UTC).
    /// </summary>
    public readonly struct CoarseSolribexEpochDateTime : IEquatable<CoarseSolribexEpochDateTime>, IComparable<CoarseSolribexEpochDateTime>
    {
        readonly uint seconds;

        CoarseSolribexEpochDateTime(DateTime utc)
        {
            seconds = (uint)((utc - SolribexEpochDateTime.Epoch).Ticks / TimeSpan.TicksPerSecond);
        }

        public static CoarseSolribexEpochDateTime Now => new CoarseSolribexEpochDateTime(DateTime.UtcNow);

        /// <summary>
        /// The start of the current UTC day.
        /// </summary>
        public static CoarseSolribexEpochDateTime Today => new CoarseSolribexEpochDateTime(DateTime.UtcNow.Date);

        /// <summary>
        /// The instant as a UTC <see cref="System.DateTime"/>.
        /// </summary>
        public DateTime DateTime => SolribexEpochDateTime.Epoch.AddSeconds(seconds);

        public int CompareTo(CoarseSolribexEpochDateTime other) => seconds.CompareTo(other.seconds);

        public bool Equals(CoarseSolribexEpochDateTime other) => seconds == other.seconds;

        public override bool Equals(object obj) => obj is CoarseSolribexEpochDateTime other && Equals(other);

        public override int GetHashCode() => seconds.GetHashCode();

        public override string ToString() => DateTime.ToString("yyyy-MM-dd HH:mm:ss");
    }
}
