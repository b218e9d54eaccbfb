using System;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// UTM position: easting <see cref="X"/> and northing <see cref="Y"/>.
    /// </summary>
    public readonly struct PositionUtm2D : IEquatable<PositionUtm2D>
    {
        public static readonly PositionUtm2D Zero = new PositionUtm2D(Metre.Zero, Metre.Zero);

        public PositionUtm2D(Metre x, Metre y)
        {
            X = x;
            Y = y;
        }

        public Metre X { get; }

        public Metre Y { get; }

        /// <summary>
        /// Northing and easting in metres.
        /// </summary>
        public (double N, double E) Yx => (Y.Value, X.Value);

        public static PositionUtm2D FromMetrePoint(Point2D point) => new PositionUtm2D(new Metre(point.X), new Metre(point.Y));

        public Point2D ToMetrePoint() => new Point2D(X.Value, Y.Value);

        public Point2D ToPoint() => ToMetrePoint();

        /// <summary>
        /// The same position measured from <paramref name="origin"/>.
        /// </summary>
        public PositionUtm2D WithOriginAt(Point2D origin) => new PositionUtm2D(new Metre(X.Value - origin.X), new Metre(Y.Value - origin.Y));

        /// <summary>
        /// Geographic position of these coordinates in <paramref name="gcs"/>.
        /// </summary>
        public Position2D ToGcs(UtmZone gcs) => UtmConversions.ToGcs(this, gcs);

        public static explicit operator Point2D(PositionUtm2D position) => position.ToMetrePoint();

        public bool Equals(PositionUtm2D other) => X.Equals(other.X) && Y.Equals(other.Y);

        public override bool Equals(object obj) => obj is PositionUtm2D other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(X, Y);

        public override string ToString() => $"(E {X.Value:0.000}; N {Y.Value:0.000})";
    }
}
