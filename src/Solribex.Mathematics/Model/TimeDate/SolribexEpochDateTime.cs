/*
 * Stores an instant as one signed count of 100 ns ticks from a fixed UTC origin, so ordering,
 * equality and hashing all compare that one long. DateTime is rebuilt by adding the ticks back to
 * the origin.
 */
using System;

namespace Solribex.Mathematics.Model.TimeDate
{
    /// <summary>
    /// Instant counted in 100 ns ticks since the Solribex epoch (2000-01-01 00:00 UTC).
    /// </summary>
    public readonly struct SolribexEpochDateTime : IEquatable<SolribexEpochDateTime>, IComparable<SolribexEpochDateTime>
    {
        /// <summary>
        /// Shared with CoarseSolribexEpochDateTime, which counts whole seconds from the same
        /// origin, so both types convert to the same DateTime.
        /// </summary>
        internal static readonly DateTime Epoch = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        readonly long ticks;

        SolribexEpochDateTime(long ticks)
        {
            this.ticks = ticks;
        }

        public static SolribexEpochDateTime Now => new SolribexEpochDateTime((DateTime.UtcNow - Epoch).Ticks);

        /// <summary>
        /// The instant as a UTC <see cref="System.DateTime"/>.
        /// </summary>
        public DateTime DateTime => Epoch.AddTicks(ticks);

        public int CompareTo(SolribexEpochDateTime other) => ticks.CompareTo(other.ticks);

        public bool Equals(SolribexEpochDateTime other) => ticks == other.ticks;

        public override bool Equals(object obj) => obj is SolribexEpochDateTime other && Equals(other);

        public override int GetHashCode() => ticks.GetHashCode();

        /// <summary>
        /// Seven fraction digits show every tick, so instants one tick apart print differently.
        /// </summary>
        public override string ToString() => DateTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff");
    }
}
