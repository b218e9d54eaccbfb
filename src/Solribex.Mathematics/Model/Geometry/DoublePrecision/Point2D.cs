/*
 * Immutable plane point with value equality. Subtracting two points gives the Vector2D between
 * them, and adding a vector moves a point; the geometry classes build lengths, distances and
 * segments from these two operators.
 */
using System;

namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>
    /// Point of the plane.
    /// </summary>
    public readonly struct Point2D : IEquatable<Point2D>
    {
        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        /// <summary>
        /// Euclidean distance to <paramref name="b"/>.
        /// </summary>
        public double Distance(Point2D b) => (b - this).Length;

        public static Vector2D operator -(Point2D a, Point2D b) => new Vector2D(a.X - b.X, a.Y - b.Y);

        public static Point2D operator +(Point2D a, Vector2D b) => new Point2D(a.X + b.X, a.Y + b.Y);

        public static implicit operator Point2D((double X, double Y) value) => new Point2D(value.X, value.Y);

        /// <summary>
        /// double.Equals treats NaN as equal to NaN, unlike ==, so the NaN point returned by
        /// Line2D.Intersect equals itself.
        /// </summary>
        public bool Equals(Point2D other) => X.Equals(other.X) && Y.Equals(other.Y);

        public override bool Equals(object obj) => obj is Point2D other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(X, Y);

        public override string ToString() => $"({X}; {Y})";
    }
}
