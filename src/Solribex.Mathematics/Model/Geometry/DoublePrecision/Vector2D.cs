using System;

namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>
    /// Vector of the plane.
    /// </summary>
    public readonly struct Vector2D
    {
        public Vector2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        /// <summary>
        /// Euclidean norm.
        /// </summary>
        internal double Length => Math.Sqrt(X * X + Y * Y);

        /// <summary>
        /// Scalar product.
        /// </summary>
        internal double Dot(Vector2D b) => X * b.X + Y * b.Y;

        /// <summary>
        /// Z component of the cross product (positive when <paramref name="b"/> is to the left).
        /// </summary>
        internal double Cross(Vector2D b) => X * b.Y - Y * b.X;

        public static Vector2D operator *(Vector2D a, double b) => new Vector2D(a.X * b, a.Y * b);

        public override string ToString() => $"[{X}; {Y}]";
    }
}
