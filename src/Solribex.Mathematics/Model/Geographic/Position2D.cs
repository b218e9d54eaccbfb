using System;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// Geographic position (WGS84 latitude and longitude).
    /// </summary>
    public readonly struct Position2D : IEquatable<Position2D>
    {
        public static readonly Position2D Zero = new Position2D(ArcDegree.Zero, ArcDegree.Zero);

        public Position2D(ArcDegree latitude, ArcDegree longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public ArcDegree Latitude { get; }

        public ArcDegree Longitude { get; }

        /// <summary>
        /// Position reached going <paramref name="distance"/> along the rhumb line (constant heading) of
        /// <paramref name="bearing"/> (clockwise from north).
        /// </summary>
        public Position2D RhumbDestinationPoint(Metre distance, ArcDegree bearing) =>
            Wgs84.RhumbDestination(this, distance.Value, bearing.Radians);

        /// <summary>
        /// UTM coordinates of the position in <paramref name="gcs"/>.
        /// </summary>
        public PositionUtm2D ToUtm(UtmZone gcs) => UtmConversions.ToUtm(this, gcs);

        public bool Equals(Position2D other) => Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude);

        public override bool Equals(object obj) => obj is Position2D other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);

        public override string ToString() => $"({Latitude.Value:0.0000000}; {Longitude.Value:0.0000000})";
    }
}
