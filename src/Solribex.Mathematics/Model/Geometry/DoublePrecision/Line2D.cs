using System;

namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>
    /// Straight line through two points, measured from the first one towards the second; the segment between them
    /// is the part of the line from distance 0 to <see cref="Length"/>.
    /// </summary>
    public sealed class Line2D
    {
        const double Tolerance = 1e-9;

        readonly Point2D origin;
        readonly Vector2D direction;

        public Line2D(Point2D start, Point2D end)
        {
            origin = start;
            Length = start.Distance(end);
            direction = Length > 0 ? (end - start) * (1 / Length) : new Vector2D(1, 0);
        }

        /// <summary>
        /// Length of the segment between the two points that made the line.
        /// </summary>
        public double Length { get; }

        /// <summary>
        /// Point at the given distance along the line (negative: before the first point).
        /// </summary>
        public Point2D GetPoint(double distance) => origin + direction * distance;

        /// <summary>
        /// Signed distance along the line from its first point to the foot of <paramref name="point"/>.
        /// </summary>
        public double DistanceFromPointAlong(Point2D point) => direction.Dot(point - origin);

        /// <summary>
        /// Signed distance from the line to <paramref name="point"/>: positive to the left of the direction.
        /// </summary>
        public double DistanceFromPointNormal(Point2D point) => direction.Cross(point - origin);

        /// <summary>
        /// Crossing point of both (unbounded) lines; both coordinates are NaN when they are parallel.
        /// </summary>
        public Point2D Intersect(Line2D other)
        {
            double denominator = direction.Cross(other.direction);
            if (Math.Abs(denominator) < Tolerance)
                return new Point2D(double.NaN, double.NaN);
            double t = (other.origin - origin).Cross(other.direction) / denominator;
            return GetPoint(t);
        }

        /// <summary>
        /// Whether <paramref name="point"/> lies on the segment between the two points that made the line.
        /// </summary>
        public bool IsPointWithinLine(Point2D point)
        {
            double tolerance = Tolerance * Math.Max(1, Length);
            double along = DistanceFromPointAlong(point);
            return Math.Abs(DistanceFromPointNormal(point)) <= tolerance && along >= -tolerance && along <= Length + tolerance;
        }
    }
}
