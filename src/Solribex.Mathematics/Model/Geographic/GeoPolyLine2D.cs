using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// Chain of geographic positions.
    /// </summary>
    public sealed class GeoPolyLine2D : IEnumerable<Position2D>
    {
        public static readonly GeoPolyLine2D Zero = new GeoPolyLine2D(Array.Empty<Position2D>());

        public GeoPolyLine2D(IEnumerable<Position2D> points)
        {
            Points = points.ToImmutableArray();
        }

        /// <summary>
        /// The line through consecutive edges: the first edge's start point, then each edge's end point.
        /// </summary>
        public GeoPolyLine2D(GeoEdge2D[] edges)
            : this(edges.Take(1).Select(e => e.StartPoint).Concat(edges.Select(e => e.EndPoint)))
        {
        }

        public ImmutableArray<Position2D> Points { get; }

        /// <summary>
        /// Number of points.
        /// </summary>
        public int Length => Points.Length;

        public Position2D this[int index] => Points[index];

        /// <summary>
        /// The line with one more point, <paramref name="distance"/> beyond its first point (<paramref name="start"/>)
        /// or beyond its last point, continuing the end segment.
        /// </summary>
        public GeoPolyLine2D Extend(Metre distance, bool start = true)
        {
            if (Length < 2)
                return this;
            Position2D end = start ? Points[0] : Points[Length - 1];
            Position2D before = start ? Points[1] : Points[Length - 2];
            var zone = new UtmZoneRelative(end);
            var beforePoint = (Point2D)zone.ConvertGeoToUtm(before);
            var line = new Line2D(beforePoint, new Point2D(0, 0));
            Position2D added = zone.ConvertUtmToGeo(PositionUtm2D.FromMetrePoint(line.GetPoint(beforePoint.Distance(new Point2D(0, 0)) + distance.Value)));
            return new GeoPolyLine2D(start ? Points.Insert(0, added) : Points.Add(added));
        }

        /// <summary>
        /// Polygon holding every point closer than <paramref name="distance"/> to the line (flat ends).
        /// </summary>
        public GeoPolygon2D Buffer(Metre distance)
        {
            if (Length < 2)
                return GeoPolygon2D.Zero;
            var zone = new UtmZoneRelative(Points[0]);
            var points = this.Select(p => (Point2D)zone.ConvertGeoToUtm(p)).ToArray();
            var right = Offset(points, distance.Value);
            var left = Offset(points, -distance.Value);
            return new GeoPolygon2D(right.Concat(left.Reverse())
                .Select(p => zone.ConvertUtmToGeo(PositionUtm2D.FromMetrePoint(p))).ToArray());
        }

        /// <summary>
        /// The edges between consecutive points.
        /// </summary>
        public GeoEdge2D[] GetLinesEdge()
        {
            var edges = new GeoEdge2D[Math.Max(0, Length - 1)];
            for (int i = 0; i < edges.Length; i++)
                edges[i] = new GeoEdge2D(Points[i], Points[i + 1]);
            return edges;
        }

        /// <summary>
        /// Shortest distance from <paramref name="position"/> to the line.
        /// </summary>
        public Metre Distance(Position2D position)
        {
            var zone = new UtmZoneRelative(position);
            var target = (Point2D)zone.ConvertGeoToUtm(position);
            var points = this.Select(p => (Point2D)zone.ConvertGeoToUtm(p)).ToArray();
            double best = points.Length == 0 ? double.PositiveInfinity : points[0].Distance(target);
            for (int i = 1; i < points.Length; i++)
            {
                var line = new Line2D(points[i - 1], points[i]);
                double along = Math.Clamp(line.DistanceFromPointAlong(target), 0, points[i - 1].Distance(points[i]));
                best = Math.Min(best, line.GetPoint(along).Distance(target));
            }
            return new Metre(best);
        }

        /// <summary>
        /// The points moved <paramref name="distance"/> to the right of the line (left when negative), the
        /// corners kept at that distance from both segments.
        /// </summary>
        internal static Point2D[] Offset(Point2D[] points, double distance)
        {
            var result = new Point2D[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                Vector2D a = Normal(points[Math.Max(i - 1, 0)], points[Math.Max(i, 1)]);
                Vector2D b = Normal(points[Math.Min(i, points.Length - 2)], points[Math.Min(i + 1, points.Length - 1)]);
                var sum = new Vector2D(a.X + b.X, a.Y + b.Y);
                double scale = sum.Dot(a);
                result[i] = scale > 1e-9 ? points[i] + sum * (distance / scale) : points[i] + a * distance;
            }
            return result;
        }

        /// <summary>Unit vector to the right of the direction from <paramref name="from"/> to <paramref name="to"/>.</summary>
        static Vector2D Normal(Point2D from, Point2D to)
        {
            var d = to - from;
            double length = d.Length;
            return length > 0 ? new Vector2D(d.Y / length, -d.X / length) : new Vector2D(0, 0);
        }

        public IEnumerator<Position2D> GetEnumerator() => ((IEnumerable<Position2D>)Points).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
