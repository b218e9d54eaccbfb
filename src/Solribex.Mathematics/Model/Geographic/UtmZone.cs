using System;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// UTM zone: number (1 to 60) and hemisphere.
    /// </summary>
    public readonly struct UtmZone : IEquatable<UtmZone>
    {
        UtmZone(int number, bool northern)
        {
            Number = number;
            Northern = northern;
        }

        internal int Number { get; }

        internal bool Northern { get; }

        /// <summary>
        /// Longitude of the zone's central meridian, in degrees.
        /// </summary>
        internal double CentralMeridian => Number * 6 - 183;

        /// <summary>
        /// Zone holding <paramref name="position"/>: from its longitude (with the Norway and Svalbard exceptions
        /// when <paramref name="useExceptions"/>) and its hemisphere (north from the equator up).
        /// </summary>
        public static UtmZone FromPosition(in Position2D position, bool useExceptions = true)
        {
            double lat = position.Latitude.Value;
            double lon = position.Longitude.Value;
            int number = (int)Math.Floor((lon + 180) / 6) % 60 + 1;
            if (number < 1) number += 60;
            if (useExceptions)
            {
                if (lat >= 56 && lat < 64 && lon >= 3 && lon < 12) number = 32;
                if (lat >= 72 && lat < 84 && lon >= 0 && lon < 42)
                    number = lon < 9 ? 31 : lon < 21 ? 33 : lon < 33 ? 35 : 37;
            }
            return new UtmZone(number, lat >= 0);
        }

        public bool Equals(UtmZone other) => Number == other.Number && Northern == other.Northern;

        public override bool Equals(object obj) => obj is UtmZone other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(Number, Northern);

        public override string ToString() => $"{Number}{(Northern ? "N" : "S")}";
    }
}
