using System;

namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>
    /// Straight line with an origin, a unit direction and a segment on it (the distances from the origin that the
    /// segment covers). Distances along the line are measured from the origin, positive along the direction.
    /// </summary>
    public sealed class Line2D
    {
        const double Tolerance = 1e-9;

        readonly Point2D origin;
        readonly Vector2D direction;
        readonly double from;
        readonly double to;

        /// <summary>
        /// The line from <paramref name="start"/> towards <paramref name="end"/>; its segment lies between them.
        /// </summary>
        public Line2D(Point2D start, Point2D end)
            : this(start, end - start, 0, start.Distance(end))
        {
        }

        internal Line2D(Point2D origin, Vector2D direction, double from, double to)
        {
            this.origin = origin;
            double length = direction.Length;
            this.direction = length > 0 ? direction * (1 / length) : new Vector2D(1, 0);
            this.from = from;
            this.to = to;
        }

        /// <summary>
        /// Point at the given distance along the line.
        /// </summary>
        public Point2D GetPoint(double distance) => origin + direction * distance;

        /// <summary>
        /// Signed distance along the line from its origin to the foot of <paramref name="point"/>.
        /// </summary>
        public double DistanceFromPointAlong(Point2D point) => direction.Dot(point - origin);

        /// <summary>
        /// Signed distance from the line to <paramref name="point"/>: positive to the left of the direction.
        /// </summary>
        public double DistanceFromPointNormal(Point2D point) => direction.Cross(point - origin);

        /// <summary>
        /// Point where <paramref name="other"/> (unbounded) crosses this line's segment; both coordinates are NaN
        /// when the lines are parallel or the crossing is off the segment.
        /// </summary>
        public Point2D Intersect(Line2D other)
        {
            double denominator = direction.Cross(other.direction);
            if (Math.Abs(denominator) < Tolerance)
                return new Point2D(double.NaN, double.NaN);
            double t = (other.origin - origin).Cross(other.direction) / denominator;
            return IsWithinSegment(t) ? GetPoint(t) : new Point2D(double.NaN, double.NaN);
        }

        /// <summary>
        /// Whether <paramref name="point"/> lies on the line's segment.
        /// </summary>
        public bool IsPointWithinLine(Point2D point) =>
            Math.Abs(DistanceFromPointNormal(point)) <= SegmentTolerance && IsWithinSegment(DistanceFromPointAlong(point));

        double SegmentTolerance => Tolerance * Math.Max(1, Math.Abs(from) + Math.Abs(to));

        bool IsWithinSegment(double distance) => distance >= from - SegmentTolerance && distance <= to + SegmentTolerance;
    }
}
