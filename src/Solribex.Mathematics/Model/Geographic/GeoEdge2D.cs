using System;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneDistance;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// Edge between two geographic positions.
    /// </summary>
    public readonly struct GeoEdge2D : IEquatable<GeoEdge2D>
    {
        public GeoEdge2D(Position2D startPoint, Position2D endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Position2D StartPoint { get; }

        public Position2D EndPoint { get; }

        /// <summary>
        /// 0: start point; 1: end point.
        /// </summary>
        public Position2D this[int index] => index switch
        {
            0 => StartPoint,
            1 => EndPoint,
            _ => throw new ArgumentOutOfRangeException(nameof(index))
        };

        /// <summary>
        /// The edge moved by <paramref name="offset"/> metres east (X) and north (Y).
        /// </summary>
        public GeoEdge2D Translate(PositionUtm2D offset)
        {
            var zone = new UtmZoneRelative(StartPoint);
            Position2D Move(Position2D p)
            {
                var utm = zone.ConvertGeoToUtm(p);
                return zone.ConvertUtmToGeo(new PositionUtm2D(utm.X + offset.X, utm.Y + offset.Y));
            }
            return new GeoEdge2D(Move(StartPoint), Move(EndPoint));
        }

        /// <summary>
        /// Distance from the edge's line to <paramref name="position"/>, positive to the right of the direction
        /// from the start point to the end point.
        /// </summary>
        public SignedDistance DistanceToCross(Position2D position)
        {
            var zone = new UtmZoneRelative(StartPoint);
            var line = new Line2D((Point2D)zone.ConvertGeoToUtm(StartPoint), (Point2D)zone.ConvertGeoToUtm(EndPoint));
            return new SignedDistance(new Metre(-line.DistanceFromPointNormal((Point2D)zone.ConvertGeoToUtm(position))));
        }

        public GeoPolyLine2D ToPolyline() => new GeoPolyLine2D(new[] { StartPoint, EndPoint });

        /// <summary>
        /// The edge's two points as a line.
        /// </summary>
        public GeoPolyLine2D GetLinePoints() => ToPolyline();

        public bool Equals(GeoEdge2D other) => StartPoint.Equals(other.StartPoint) && EndPoint.Equals(other.EndPoint);

        public override bool Equals(object obj) => obj is GeoEdge2D other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(StartPoint, EndPoint);

        public override string ToString() => $"{StartPoint} -> {EndPoint}";
    }
}
